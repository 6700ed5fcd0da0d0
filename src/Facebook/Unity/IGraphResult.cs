/*
 * Graph result that can carry a list of parsed items or a Texture2D on top of the IResult fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }

		Texture2D Texture { get; }
	}
}
