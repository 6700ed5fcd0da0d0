/*
 * Wall and story posting, each built as a data object and then sent by its Request method.
 */
namespace ElmeNex.Social.Addons.Interfaces.Wall
{
	public interface ISocialWallManager
	{
		IPostToWallData BuildPostToWallData();

		void RequestPostToWall(IPostToWallData data);

		IPostStoryData BuildPostStoryData();

		void RequestPostStory(IPostStoryData data);
	}
}
