using UnityEngine;
using ElmeNex.Core.Utils;
using ElmeNex.Core.Windows;
using DebugTools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Debug = DebugTools.Debugger;

/// <summary>
/// Singleton that manages the social network sharing.
/// </summary>
public class SingletonEngagementManager : PersistentSingleton<SingletonEngagementManager>
{
	private const string HS_TIER_0 = "tier_0";
	private const string HS_TIER_1 = "tier_1";
	private const string HS_TIER_2 = "tier_2";
	private const string HS_TIER_3 = "tier_3";
	private const string HS_TIER_4 = "tier_4";
	private const string HS_TIER_5 = "tier_5";
	private const string HS_TIER_6 = "tier_6";

	private const string HS_TAG_PAYINGUSER = "paying user";
	private const string HS_TAG_NONPAYINGUSER = "non paying user";
	private const string HS_TAG_LEVEL_BASE = "level_";
	private const string HS_TAG_UNLOCKED_LEAGUES_BASE = "unlockedleagues_";
	private const string HS_TAG_UNLOCKED_TOURNAMENTS_BASE = "unlockedtournaments_";
	private const string HS_CD_USER_LEVEL_KEY = "User Level";
	private const string HS_CD_CASH_KEY = "Cash";
	private const string HS_CD_GOLD_KEY = "Gold";
	private const string HS_CD_SHOP_VIDEO_KEY = "Shop video limit reached";
	private const string HS_CD_SECOND_KITS_KEY = "Second kits unlocked";
	private const string HS_CD_THIRD_KITS_KEY = "Third kits unlocked";
	private const string HS_CD_REMOVE_ADS_KEY = "Remove ads bought";
	private const string HS_CD_DOUBLE_COINS_KEY = "Double coins bought";
	private const string HS_CD_UNLOCKED_LEAGUES_KEY = "Unlocked leagues";
	private const string HS_CD_UNLOCKED_TOURNAMENTS_KEY = "Unlocked tournaments";
	private const string HS_CD_MONEY_SPENT = "Money spent";

	public const string LastDailyRewardAchievedKey = "LastDailyRewardAchieved";
	public const string LastDailyRewardDateKey = "LastDailyRewardDate";
    #region Public Vars

    public bool thumbnailProcessStart = false;
	public string videoThumbnailPath = null;
	public Texture2D videoThumbnail = null;
	public string lastDailyRewardDateString = "01-01-1970";
	#endregion Public Vars

	#region Private Vars

	/// <summary>
	/// The id of the video being shared.
	/// </summary>
	private int sharingVideoId = -1;

	/// <summary>
	/// The uploading.
	/// </summary>
	private bool uploading = false;

	/// <summary>
	/// The upload progress.
	/// </summary>
	private float uploadProgress = 0;

	/// <summary>
	/// The everyplay video already shared.
	/// </summary>
	private bool EveryplayVideoAlreadyShared = false;

	/// <summary>
	/// The reward state of each shared video.
	/// </summary>
	private static Dictionary<int, bool> sharedVideosState;

	private bool helpShiftInitialized;

	/// <summary>
	/// The progress from which an upload counts as completed.
	/// </summary>
	private float UPLOAD_COMPLETION = 0.995f;
	#endregion Private Vars

	#region Delegates

	/// <summary>
	/// Raises the thumbnail loaded event.
	/// </summary>
	public event Action OnEveryplayThumbnailLoaded;
	/// <summary>
	/// Raises the video up loaded event.
	/// </summary>
	public event Action OnEveryplayVideoUpLoaded;
	/// <summary>
	/// Raises the video up load error event.
	/// </summary>
	public event Action OnEveryplayVideoUpLoadError;

	#endregion Delegates

	#region SingletonEngagementManager methods

	private void Awake()
	{
		sharedVideosState = new Dictionary<int, bool>();
		InitListeners ();
		Everyplay.ReadyForRecording += OnReadyForRecording;
		Everyplay.ReadyForRecording += EveryplayIsReadyEventListener;
	}

	public void OnReadyForRecording(bool isReady){
		Debug.LogDebug ("[ENGAGEMENT MANAGER] - Everyplay service is ready: " + isReady);
	}

	protected override void OnDestroy() 
	{
		DestroyListeners ();
		Everyplay.ReadyForRecording -= OnReadyForRecording;
		Everyplay.ReadyForRecording -= EveryplayIsReadyEventListener;
		base.OnDestroy ();
	}

	public void EveryplayIsReadyEventListener(bool isReady){
		Debug.LogDebug ("[ENGAGEMENT MANAGER] - Everyplay service is ready: " + isReady);
	}

	public void EveryplayStartRecording(){
		if (!Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
			return;
		}
		if (Everyplay.IsRecordingSupported ()) {
			Debug.LogDebug ("[ENGAGEMENT MANAGER] - Did start recording...");
			Everyplay.StartRecording ();
		} else {
			Debug.LogDebug ("[ENGAGEMENT MANAGER] - Everyplay does not support recording the game");
		}
	}

	public void EveryplayStopRecording() {
		if (!Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
			return;
		}
		if (Everyplay.IsRecording ()) {
			Debug.LogDebug ("[ENGAGEMENT MANAGER] - Did stop recording...");
			Everyplay.StopRecording ();
			if (!String.IsNullOrEmpty (videoThumbnailPath)){
				Debug.LogDebug ("[ENGAGEMENT MANAGER] - Video thumbnail path is not null nor empty: " + videoThumbnailPath);
			}
		}
	}
		
	public void EveryplayPauseRecording(){
		if (!Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
			return;
		}
		Debug.LogDebug ("[ENGAGEMENT MANAGER] - Trying to pause with Everyplay enabled...");
		if(Everyplay.IsRecording()){
			Debug.LogDebug ("[ENGAGEMENT MANAGER] - Did pause recording...");
			Everyplay.PauseRecording ();
		}
	}

	public void EveryplayResumeRecording(){
		if (!Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
			return;
		}
		Debug.LogDebug ("[ENGAGEMENT MANAGER] - Trying to resume with Everyplay disabled...");
		if (Everyplay.IsPaused ()) {
			Debug.LogDebug ("[ENGAGEMENT MANAGER] - Did resume recording...");
			Everyplay.ResumeRecording ();
		}
	}


	public IEnumerator EveryplayResumeRecordingWithDelay(float delay)
	{
		if (Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
			yield return new WaitForSeconds (delay);
			EveryplayResumeRecording ();
		} else {
			Debug.LogDebug ("[ENGAGEMENT MANAGER] - Trying to resume with Everyplay disabled...");
		}
	}

	public void EveryplayCreateThumbnail(){
		if (Singleton<Blackboard>.Instance.user.EveryplayEnabled) {
			Debug.LogDebug ("[ENGAGEMENT MANAGER] - Setting the texture...");
			videoThumbnail = new Texture2D (Screen.width , Screen.height , TextureFormat.RGB24 , false);
			Everyplay.SetThumbnailTargetTexture (videoThumbnail);
			Everyplay.TakeThumbnail ();
			EveryplayVideoAlreadyShared = false;
		}
	}

	public void DestroyEveryplayThumbnail(){
		UnityEngine.Object.DestroyImmediate(videoThumbnail);
		videoThumbnail = null;
	}

	public void EveryplayShowLastRecording(){
		if (Singleton<Blackboard>.Instance.user.EveryplayEnabled && Everyplay.IsRecordingSupported ()) {
			Everyplay.PlayLastRecording();
		}
	}

	public void EveryplayShareVideo(int userLevel, uint userScore, uint cpuScore){
	}
	
	public void WasClosed()
	{
		if (uploading && uploadProgress == 1.0f)
		{
			Debug.LogError("[ENGAGEMENT MANAGER] - Closed after uploading successfully.");
		}
	}

	public void UploadDidStart(int videoId)
	{
		Debug.LogDebug ("[ENGAGEMENT MANAGER] - Upload did start...");
		uploading = true;
		sharingVideoId = videoId;
	}

	public void UploadDidProgress(int videoId, float progress)
	{
		if (videoId == sharingVideoId)
		{
			uploadProgress = progress;
		}
	}
    #endregion SingletonEngagementManager methods

    #region UniversalDebug methods
    /// <summary>
    /// Every time a video is uploaded this function is called.
    /// </summary>
    /// <param name="videoId">The video id of the video that has been uploaded.</param>
    public void UploadDidCompleteDelegate(int videoId)
	{
		Debug.LogDebug ("[ENGAGEMENT MANAGER] - Upload completed of the video with ID: " + videoId);
		RegisterSharedVideo (videoId);
		UploadCompleteProccess (videoId);
	}
    #endregion UniversalDebug methods

    #region Reward The User methods

	/// <summary>
	/// Registers the shared video.
	/// If the video was not registered, then it's added to the Dictionary as not rewarded.
	/// Otherwise the reward field is left the same.
	/// </summary>
	/// <param name="videoID">Video ID.</param>
	private void RegisterSharedVideo(int videoID)
	{
		if (!sharedVideosState.ContainsKey (videoID)) 
		{
			sharedVideosState.Add (videoID, false);
		}
	}

	/// <summary>
	/// Checks if the video has been successfully uploaded.
	/// If true then the process continues otherwise it finishes.
	/// </summary>
	/// <param name="videoId">Video identifier.</param>
	private void UploadCompleteProccess(int videoId)
	{
		if (VideoHasSuccessfullyUploaded (videoId)) 
		{
			ManageUploadCompleted (videoId);
		}
	}

	/// <summary>
	/// Determines if the video has successfully uploaded.
	/// </summary>
	/// <returns><c>true</c> if the the video has successfully uploaded; otherwise, <c>false</c>.</returns>
	/// <param name="videoID">Video I.</param>
	private bool VideoHasSuccessfullyUploaded(int videoID)
	{
		Debug.LogDebug ("[ENGAGEMENT MANAGER] - uploading:" + uploading + ", sharingVideoId == videoId:" + (sharingVideoId == videoID) + ",uploadProgress:" + uploadProgress);
		return ((sharingVideoId == videoID) && (uploadProgress >= UPLOAD_COMPLETION));
	}

	/// <summary>
	/// Manages the upload completed.
	/// </summary>
	/// <param name="videoID">Video I.</param>
	private void ManageUploadCompleted(int videoID)
	{
		if (!IsRewardGiven (videoID)) 
		{
			ResetSharingProccessVariables ();
			UploadCompletionBroadcast ();
			SetSharedVideoAsRewarded (videoID);
			Debug.LogDebug ("[ENGAGEMENT MANAGER] - ManageUploadCompleted successfuly completed");
		} 
		else 
		{
			Debug.LogDebug ("[ENGAGEMENT MANAGER] - ManageUploadCompleted - Do nothing because the reward is already given");
		}

	}
	/// <summary>
	/// Tells if the reward was given to the user or not.
	/// </summary>
	/// <returns><c>True</c> if the reward is given to the user otherwise <c>False</c>.</returns>
	/// <param name="videoID">The ID of the video.</param>
	private bool IsRewardGiven(int videoID) 
	{
		if (sharedVideosState.ContainsKey (videoID)) 
		{
			return sharedVideosState [videoID];
		}
		return false;
	}
	/// <summary>
	/// Resets the sharing proccess variables so we can detect the conditions for
	/// the next sharing proccess.
	/// </summary>
	private void ResetSharingProccessVariables()
	{
		uploading = false;
		uploadProgress = 0;
		sharingVideoId = -1;
	}
	/// <summary>
	/// Broadcast that the upload was sucessfull.
	/// </summary>
	private void UploadCompletionBroadcast()
	{
		if (OnEveryplayVideoUpLoaded != null) 
		{
			OnEveryplayVideoUpLoaded();
		} 
		else 
		{
			RewardTheUser (false);
		}
	}
	/// <summary>
	/// Sets the shared video as rewarded.
	/// </summary>
	/// <param name="videoID">Video I.</param>
	private void SetSharedVideoAsRewarded(int videoID)
	{
		if (sharedVideosState.ContainsKey (videoID))
		{
			sharedVideosState [videoID] = true;
		}
	}

	/// <summary>
	/// Rewards the user with coins for an uploaded video, up to 5 videos per day.
	/// - If the user has already uploaded 5 videos today then he won't get coins.
	/// - Every time the user uploads a video the system will check how many videos
	/// he has already uploaded today so he can receive the coins.
	/// </summary>
	/// <param name="now">If set to <c>true</c> then it means the user is trying to get the reward actively
	/// meanwhile <c>false</c> means the user has a video to upload but it doesn't know the reward obtainment
	/// mechanic, so he gets notified about that.</param>
	public void RewardTheUser(bool now)
	{
		Debug.LogDebug ("[ENGAGEMENT MANAGER] - Entered Reward the user. Now?:" + now);
		bool hasVideoLeftToUpload = IsRewardAvailable();
		List<object> userContext = new List<object>(4);
		userContext.Add("EVERYPLAY");
		userContext.Add(hasVideoLeftToUpload? Localization.Get("HEREISYOURCOINS") : Localization.Get("EVERYPLAYNOMOREVIDEOS"));
		userContext.Add(hasVideoLeftToUpload ? "1" : "0");
		userContext.Add("Sprites/Gem3");
		userContext.Add("Sounds/FX_Menu_Button_Gems");
		userContext.Add(true);
		WindowViewConfiguration userConfig = new WindowViewConfiguration(WindowContext.None, userContext);
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.DefaultRewardPopup, userConfig);
		if (hasVideoLeftToUpload) 
		{
			Singleton<SingletonEngagementManager>.Instance.EveryplaySaveTheRewardObtained();
		}
	}
		
	/// <summary>
	/// Determines if a reward is available.
	/// - If the date has changed, reset the Everyplay state and register it in analytics.
	/// - The reward is available while fewer than 5 videos were shared today.
	/// </summary>
	/// <returns><c>True</c> if the reward is available, otherwise <c>false</c>.</returns>
	public bool IsRewardAvailable()
	{
		string currentDateTime = DateTime.Now.ToString ("MM/dd/yyyy");
		if (!currentDateTime.Equals (Singleton<Blackboard>.Instance.user.EveryplayDate)) 
		{
			Singleton<Blackboard>.Instance.user.EveryplayDate = currentDateTime;
			Singleton<Blackboard>.Instance.user.EveryplayVideosShared = 0;
			Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("EveryplayRewardAvailable");
			Singleton<Blackboard>.Instance.Save (-1);
		}
		return Singleton<Blackboard>.Instance.user.EveryplayVideosShared < 5;
	}

	/// <summary>
	/// Everyplayes the save the reward obtained.
	/// </summary>
	public void EveryplaySaveTheRewardObtained()
	{
		string currentDateTime = DateTime.Now.ToString ("MM/dd/yyyy");
		Singleton<Blackboard>.Instance.user.EveryplayDate = currentDateTime;
		Singleton<Blackboard>.Instance.user.EveryplayVideosShared ++;
		Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("EveryplayRewardObtained");
		Singleton<Blackboard>.Instance.Save (-1);
	}
    #endregion Reward The User methods

    #region CanShare Everyplay Properties
    /// <summary>
    /// Determines if can share a video.
    /// </summary>
    /// <returns><c>true</c> if this instance can share Everyplay video otherwise, <c>false</c>.</returns>
    public bool CanShareEveryplayVideo()
	{
		return !EveryplayVideoAlreadyShared;
	}
    #endregion CanShare Everyplay Properties

	/// <summary>
	/// Inits the listeners.
	/// </summary>
	private void InitListeners(){
		Everyplay.ReadyForRecording += OnReadyForRecording;
		Everyplay.ReadyForRecording += EveryplayIsReadyEventListener;
		Everyplay.UploadDidStart += UploadDidStart;
		Everyplay.UploadDidProgress += UploadDidProgress;
		Everyplay.UploadDidComplete += UploadDidCompleteDelegate;
		Everyplay.WasClosed += WasClosed;
	}

	/// <summary>
	/// Destroies the listeners.
	/// </summary>
	private void DestroyListeners(){
        Everyplay.ReadyForRecording -= OnReadyForRecording;
        Everyplay.ReadyForRecording -= EveryplayIsReadyEventListener;
        Everyplay.UploadDidStart -= UploadDidStart;
        Everyplay.UploadDidProgress -= UploadDidProgress;
		Everyplay.UploadDidComplete -= UploadDidCompleteDelegate;
		Everyplay.WasClosed -= WasClosed;
    }
}
