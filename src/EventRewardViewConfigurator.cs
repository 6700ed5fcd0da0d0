/*
 * For the event and tutorial reward contexts, hands the first window parameter, when it is a
 * RewardEditorModel, to the window's EventRewardPopup; other contexts only log a warning.
 */
using System.Linq;
using DebugTools;
using UnityEngine;
using UnityEngine.UI;

public class EventRewardViewConfigurator : WindowViewConfigurator
{
	[SerializeField]
	private Text _eventTitle;

	protected internal override void StaticConfigure()
	{
	} 

	protected override void DynamicConfigure(WindowViewConfiguration configuration)
	{
		switch (configuration.Context)
		{
			case WindowContext.EventRewardPopup:
			case WindowContext.TutorialRewardPopup:
				var reward = configuration.parameters.FirstOrDefault() as RewardEditorModel;
				// A missing or wrong-typed reward, or other window logic, ends configuration
				// without a log.
				if (reward == null)
					return;
				var logic = this.Window.WindowLogic as EventRewardPopup;
				if (logic == null)
					return;
				logic.SetReward(reward);
				break;
				default:
					Debugger.LogWarning(string.Format("Trying to give a reward in a not recognized context {0}", configuration.Context));
				break;
		}
	}
}
