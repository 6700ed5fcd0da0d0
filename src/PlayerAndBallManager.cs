/*
 * Drives the menu's ball and right-hand player. SetActive switches them on or off. While the main
 * window is current, Update pauses the right player when it passes left of the left player or
 * drops below the ground, and restarts the ball when it drops below the ground.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class PlayerAndBallManager : MonoBehaviour
{
	[SerializeField] private GameObject _groundCollider;
	[SerializeField] private GameObject _ballGO;
	[SerializeField] private BallControllerMenu _ball;
	[SerializeField] private GameObject _leftPlayerGO;
	[SerializeField] private PlayerControllerMenu _leftPlayer;
	[SerializeField] private PlayerModelControllerMenu _leftPlayerModelController;
	[SerializeField] private GameObject _rightPlayerGO;
	[SerializeField] private PlayerControllerMenu _rightPlayer;
	[SerializeField] private PlayerModelControllerMenu _rightPlayerModelController;

	public void SetActive(bool active)
	{
		// Deactivation only calls Deactivate on the components. The GameObjects stay active.
		if (!active)
		{
			_ball.Deactivate();
			_rightPlayer.Deactivate();
		}

		if (!active)
			return;

		_ballGO.SetActive(active);
		_ball.Init();

		_rightPlayerGO.SetActive(active);
		_rightPlayer.Init();

		// Re-selects the right model until its player ID differs from the left one, so both sides
		// never show the same player.
		while (_leftPlayerModelController.player.ID == _rightPlayerModelController.player.ID)
			_rightPlayerModelController.SelectPlayerModel();
	}

	private void Update()
    {
		if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId != WindowId.Main)
            return;

        // The check runs every frame, so dust particles spawn on both players each frame the
        // condition holds.
        if (_rightPlayerGO.transform.position.x < _leftPlayerGO.transform.position.x)
        {
            Singleton<ParticleManager>.Instance.SpawnParticle(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetPlayerMenuDustParticle(),
                _leftPlayerGO.transform, _leftPlayerGO.transform, -1f, -1f, true);
            Singleton<ParticleManager>.Instance.SpawnParticle(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetPlayerMenuDustParticle(),
				_rightPlayer.transform, _rightPlayer.transform, -1f, -1f, true);

            _rightPlayer.Pause();
        }

        // A ball below the ground collider is reset through Init rather than left falling.
        if (_groundCollider.transform.position.y > _ballGO.transform.position.y)
        {
            _ball.Init();
        }

        if(_groundCollider.transform.position.y > _rightPlayerGO.transform.position.y)
        {
			_rightPlayer.Pause();
        }
    }
}
