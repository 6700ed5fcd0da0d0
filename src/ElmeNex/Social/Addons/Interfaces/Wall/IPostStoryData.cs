/*
 * Input of a story post.
 */
namespace ElmeNex.Social.Addons.Interfaces.Wall
{
	public interface IPostStoryData
	{
	}
}
