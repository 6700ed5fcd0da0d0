/*
 * Configures this window's view with an empty dynamic configuration step that adds nothing.
 */
using UnityEngine;

public class PrizeTeamChallengeViewConfigurator : WindowViewConfigurator
{
    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
    }
}
