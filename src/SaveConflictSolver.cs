/*
 * Resolves a conflict between two save users. AppResolve chooses on its own only when one side's
 * current slot is strictly ahead in completed leagues, completed tournaments and user level, all
 * three at once. Otherwise UserResolve opens the conflict popup with summaries of both saves, and
 * the player's choice reaches ChooseA or ChooseB. AllowMerge carries the in-app-purchase flag and
 * the device name over from the users that AppResolve stored, and clears the config's conflict
 * flag.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data.Serialization.Conflict;
using ElmeNex.Core.SaveGame;
using ElmeNex.Core.Utils;

public class SaveConflictSolver : DefaultConflictResolver
{
    public bool IsBuyer;
    
    /// <summary>
    /// Stored by AppResolve for AllowMerge to read.
    /// </summary>
    private HeadSoccerUser dualUserA = null;
    private HeadSoccerUser dualUserB = null;

    protected override bool AppResolve(ConflictResolver.ConflictInfo userA, ConflictResolver.ConflictInfo userB)
    {
        dualUserA = userA.User as HeadSoccerUser;
        HeadSoccerSlot slotUserA = dualUserA.GetCurrentSlot<HeadSoccerSlot>();

        dualUserB = userB.User as HeadSoccerUser;
        HeadSoccerSlot slotUserB = dualUserB.GetCurrentSlot<HeadSoccerSlot>();

        // All three values must be strictly greater. For example, A with 3 leagues, 2 tournaments
        // and level 10 against B with 2, 2 and 8 is a tie on tournaments, so neither branch wins
        // and the method returns false.
        if (slotUserA.GetCompletedLeagues() > slotUserB.GetCompletedLeagues() && slotUserA.GetCompletedTournaments() > slotUserB.GetCompletedTournaments() && slotUserA.UserLevel > slotUserB.UserLevel)
        {
            ChooseA();
            return true;
        }
        else if (slotUserB.GetCompletedLeagues() > slotUserA.GetCompletedLeagues() && slotUserB.GetCompletedTournaments() > slotUserA.GetCompletedTournaments() && slotUserB.UserLevel > slotUserA.UserLevel)
        {
            ChooseB();
            return true;
        }
        else
        {
            return false;
        }
    }

    protected override void UserResolve(ConflictResolver.ConflictInfo userA, ConflictResolver.ConflictInfo userB)
    {
        var arguments = new List<object>();

        // A is shown as the local save and B as the remote one, matching the Local and Remote
        // analytics labels in SaveConflictPopup.
        arguments.Add(new SaveGUIInfo(MakeSaveInfo(userA, false)));
        arguments.Add(new SaveGUIInfo(MakeSaveInfo(userB, true)));

        arguments.Add(this);

        // SaveConflictPopupViewConfigurator reads these arguments by index: 0 is save A, 1 is save
        // B, 2 is this resolver, and 3 says whether the current popup is the cloud loading popup.
        arguments.Add(Singleton<WindowManager>.Instance.CurrentPopup.WindowId == WindowId.CloudLoadingPopup);

        Singleton<WindowManager>.Instance.NavigateTo(WindowId.SaveConflictPopup, new WindowViewConfiguration(arguments));
    }

    private SaveGUIInfo.ConflictSaveInfo MakeSaveInfo(ConflictResolver.ConflictInfo conflictInfo, bool isOnline)
    {
        SaveGUIInfo.ConflictSaveInfo info = new SaveGUIInfo.ConflictSaveInfo();
        HeadSoccerUser dualUser = conflictInfo.User as HeadSoccerUser;
        HeadSoccerSlot slot = dualUser.GetCurrentSlot<HeadSoccerSlot>();
        info.completedLeagues = slot.GetCompletedLeagues();
        info.completedTournaments = slot.GetCompletedTournaments();
        // The timestamp comes from the serializer's conflict data, not from the slot.
        info.dateTime = conflictInfo.Serializer.ConflictData.LastUpdated;
        info.deviceName = dualUser.DeviceName;
        info.isRemote = isOnline;
        info.totalLeagues = slot.GetTotalLeagues();
        info.totalTournaments = slot.GetTotalTournaments();
        info.userLevel = slot.UserLevel;
        return info;
    }

    public override void AllowMerge(UserManager user)
    {
        HeadSoccerUser HSuser = user.GetCurrentUser as HeadSoccerUser;
        HeadSoccerSlot slot = HSuser.GetCurrentSlot<HeadSoccerSlot>();

        // The paid flag is kept if either stored user had paid. When neither user was stored, the
        // slot's value is left unchanged.
        if(dualUserA != null || dualUserB != null)
            slot.PaidsInApp = (dualUserA != null && dualUserA.GetCurrentSlot<HeadSoccerSlot>().PaidsInApp) || (dualUserB != null && dualUserB.GetCurrentSlot<HeadSoccerSlot>().PaidsInApp);

        if (dualUserA != null)
        {
            // The device name is taken from user A whenever A was stored.
            HSuser.DeviceName = dualUserA.DeviceName;
        }

        (Singleton<ElmeNex.Core.App.GameApp>.Instance.AppConfig as HeadSoccerConfig).HaveConflict = false;
    }
}
