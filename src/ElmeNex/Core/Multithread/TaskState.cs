/*
 * Task lifecycle states, numbered implicitly from Init 0 to Error 4.
 */
namespace ElmeNex.Core.Multithread
{
	public enum TaskState
	{
		Init,
		Running,
		Done,
		Cancelled,
		Error
	}
}
