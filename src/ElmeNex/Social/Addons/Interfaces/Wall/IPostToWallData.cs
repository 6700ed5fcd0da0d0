/*
 * Input of a post to the player's wall.
 */
namespace ElmeNex.Social.Addons.Interfaces.Wall
{
	public interface IPostToWallData
	{
	}
}
