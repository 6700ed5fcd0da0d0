/*
 * Copies the first four configuration parameters into the labels in this order: first-match
 * player, first-match CPU, second-match player, second-match CPU. At least four parameters are
 * needed. Any entry that is not a string makes its label's text null.
 */
using ElmeNex.Core.Utils;

using UnityEngine;
using UnityEngine.UI;


public class ScoreMenuTeamChallengeViewConfigurator : WindowViewConfigurator {
    [SerializeField] private Text firstMatchPlayerScore;
    [SerializeField] private Text firstMatchCPUScore;
    [SerializeField] private Text secondMatchPlayerScore;
    [SerializeField] private Text secondMatchCPUScore;
    
    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        firstMatchPlayerScore.text = configuration.parameters[0] as string;
        firstMatchCPUScore.text = configuration.parameters[1] as string;
        secondMatchPlayerScore.text = configuration.parameters[2] as string;
        secondMatchCPUScore.text = configuration.parameters[3] as string;
    }
}
