/*
 * Serializable container of four reward lists, named first to fourth, for JSON data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RewardsEditor  {

	public List<RewardEditorModel> first;
	public List<RewardEditorModel> second;
	public List<RewardEditorModel> third;
	public List<RewardEditorModel> fourth;
}
