/*
 * Result of creating a group that adds the new group's identifier.
 */
namespace Facebook.Unity
{
	public interface IGroupCreateResult : IResult
	{
		string GroupId { get; }
	}
}
