using System;
using UnityEngine;
using DebugTools;
using ElmeNex.Core.Utils;

/// <summary>
/// This script tweaks the CPU on its initial values compared to the ones the User provides. This tweak modifies each skill of the CPU
/// with a fixed value, being assured that the value is always between a predefined range of its uncustomized state and the value of the User.
/// Each skill is modified with a multiplier common with all skills, resulting in equally distributed changes
/// </summary>
public class QualityModifier : MonoBehaviour
{
    #region Skills Variables

    public PlayerController Player;
    public AI CPU;

    private const String TIMEWAITING = "TIMEWAITING";
    private const String TIMEATTACKING = "TIMEATTACKING";
    private const String MINHEIGHTTOJUMP = "MINHEIGHTTOJUMP";

    [SerializeField]
    private float Multiplier;
    
    private SkillSet CPUSkillSet;

    #endregion
    
    public AnimationCurve QualityCurve;

    private void Start()
    {
        if (!Singleton<Blackboard>.Instance.config.serverDataSave.EnableQualityMultiplier) return;
        
        //get the multiplier from the current level
        Multiplier = Singleton<Blackboard>.Instance.config.serverDataSave.QualityMultiplier;

        //get the multiplier based on the selected slot
        switch (Singleton<Blackboard>.Instance.gameMode)
        {
            case Blackboard.GameMode.Division:
                Multiplier = 0f;
                break;
            case Blackboard.GameMode.League:
                Multiplier -= Singleton<Blackboard>.Instance.slot.SelectedLeague * 0.02f;
                break;
            case Blackboard.GameMode.Tournament:
                Multiplier -= Singleton<Blackboard>.Instance.slot.SelectedTournament * 0.02f;
                break;
            case Blackboard.GameMode.Survival:
                Multiplier -= Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round * 0.02f;
                break;
        }
        
        //clamp the value
        Multiplier = Mathf.Clamp01(Multiplier);
        
        //get the CPU skills
        CPUSkillSet = Singleton<Blackboard>.Instance.OpponentPlayer.CPUSkills;
        
        //Modify the Quality
        ModifyQuality();
    }

    /// <summary>
    /// Compares the CPU's Skills with the User's Skills and modifies the CPU to above-the-quality of the initial state
    /// </summary>
    private void ModifyQuality()
    {
        
        if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
            return;
        
        //save the averages of each player
        int playerAverage =  (int) Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Average;
        int cpuAverage = (int) Singleton<Blackboard>.Instance.OpponentPlayer.CPUSkills.Average;
        
        //Compare the averages
        if (playerAverage >= cpuAverage)
        {
            Debugger.LogInfo("The User is better than the CPU. CPU won't be tweaked.");
            return;
        }
        
        //HERE IS A TWEAK SO THE CPU's skill won't prevail for days and give no chance
        CPU.minHeightToJump =  Constants.aiValues[MINHEIGHTTOJUMP][Mathf.Clamp(
            (int)(cpuAverage - Singleton<Blackboard>.Instance.OpponentPlayer.CPUSkills.Speed.MaxValue  * Multiplier)
            , 1,10).ToString()];
        CPU.timeWaiting =  Constants.aiValues[TIMEWAITING]
                                              [Mathf.Clamp((int)(cpuAverage - Singleton<Blackboard>.Instance.OpponentPlayer.CPUSkills.Speed.MaxValue  * Multiplier), 1,10).ToString()];
        CPU.timeAttacking =  Constants.aiValues[TIMEATTACKING]
                                                 [Mathf.Clamp((int) (cpuAverage - Singleton<Blackboard>.Instance.OpponentPlayer.CPUSkills.Speed.MaxValue  * Multiplier), 1,10).ToString()];
        
        //evaluate each skill
        foreach (var skill in CPUSkillSet.Skills)
        {
            float valueDifference;
            float valueToModify;
             
            //calculate the value difference before changing each skill
            switch (skill.Type)
            {
                case Skill.SkillType.Speed:
                    valueDifference = Mathf.Max(0f, CPU.speedVelocity - Player.speedVelocity);
                    valueToModify = Mathf.Clamp(CPU.speedVelocity - valueDifference * Multiplier,
                        CPU.speedVelocity - valueDifference, CPU.speedVelocity);

                    //change the skill
                    CPU.speedVelocity = valueToModify;
                    break;
                case Skill.SkillType.Jump:
                    valueDifference = Mathf.Max(0f, CPU.jumpVelocity - Player.jumpVelocity);
                    valueToModify = Mathf.Clamp(CPU.jumpVelocity - valueDifference * Multiplier,
                        CPU.jumpVelocity - valueDifference, CPU.jumpVelocity);
                    
                    CPU.jumpVelocity = valueToModify;
                    break;
                case Skill.SkillType.Kick:

                    Vector2 kickDifference = DifferenceBetweenForces(Player.FootControllerInTheFoot.kickForce,
                        CPU.FootControllerInTheFoot.kickForce);
                    
                    Vector2 kickDif = new Vector2(
                        Mathf.Clamp(
                            CPU.FootControllerInTheFoot.kickForce.x - kickDifference.x * Multiplier,
                            CPU.FootControllerInTheFoot.kickForce.x - kickDifference.x,
                            CPU.FootControllerInTheFoot.kickForce.x),
                        Mathf.Clamp(
                            CPU.FootControllerInTheFoot.kickForce.y + kickDifference.y * Multiplier,
                            CPU.FootControllerInTheFoot.kickForce.y,
                            CPU.FootControllerInTheFoot.kickForce.y + kickDifference.y)
                            );
                    
                    //set the values of the X and Y of the vector, clamped between the range calculated before 
                    CPU.FootControllerInTheFoot.kickForce = kickDif;

                    Vector2 headShotDifference = DifferenceBetweenForces(Player.FootControllerInTheHead.headshotForce,
                        CPU.FootControllerInTheHead.headshotForce);
                    
                    Vector2 headshotDif = new Vector2(
                        Mathf.Clamp(
                            CPU.FootControllerInTheHead.headshotForce.x - headShotDifference.x * Multiplier,
                            CPU.FootControllerInTheHead.headshotForce.x - headShotDifference.x,
                            CPU.FootControllerInTheHead.headshotForce.x),
                        Mathf.Clamp(
                            CPU.FootControllerInTheHead.headshotForce.y + headShotDifference.y * Multiplier,
                            CPU.FootControllerInTheHead.headshotForce.y,
                            CPU.FootControllerInTheHead.headshotForce.y + headShotDifference.y)
                    );

                    //set the values of the X and Y of the vector, clamped between the range calculated before 
                    CPU.FootControllerInTheHead.headshotForce = headshotDif;
                    
                    break;
                case Skill.SkillType.Dash:
                    valueDifference = Mathf.Max(0f, CPU.dashVelocity - Player.dashVelocity);
                    valueToModify = Mathf.Clamp(CPU.dashVelocity - valueDifference * Multiplier,
                        CPU.dashVelocity - valueDifference, CPU.dashVelocity);
                    
                    CPU.dashVelocity = valueToModify;
                    break;
                case Skill.SkillType.PowerUp:
                    valueDifference = -CPU.timeToPowerUp + Player.timeToPowerUp;
                    valueToModify = Mathf.Clamp(CPU.timeToPowerUp + valueDifference * Multiplier,
                        CPU.timeToPowerUp, CPU.timeToPowerUp + valueDifference);
                    
                    CPU.timeToPowerUp = valueToModify;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
    
    #region Utils

    /// <summary>
    /// Compares the forces of a Player's foot with the modified goal.
    /// </summary>
    /// <param name="force1">The force of the CPU player to be upgraded (this means it will be higher).</param>
    /// <param name="force2">The force of the User player, the higher the value, the lower the one from the CPU</param>
    /// <returns>Returns the value of the Force that surpasses the goal we need it to get to</returns>
    private Vector2 CompareForces(Vector2 force1, Vector2 force2)
    {
        return (force1.x > force2.x || force1.y < force2.y) ? force1 : force2;
    }

    private Vector2 DifferenceBetweenForces(Vector2 force1, Vector2 force2)
    {
        return new Vector2(Mathf.Abs(force2.x - force1.x), Mathf.Abs(force2.y - force1.y));
    }
    
    #endregion
}
