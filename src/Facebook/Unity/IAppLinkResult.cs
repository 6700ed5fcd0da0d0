/*
 * App-link result exposing the link URLs, a ref string and an extras dictionary alongside the
 * IResult fields.
 */
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IAppLinkResult : IResult
	{
		string Url { get; }
		string TargetUrl { get; }
		string Ref { get; }
		IDictionary<string, object> Extras { get; }
	}
}
