/*
 * Studio record with privately set name, id and games, plus static helpers that turn a studio list
 * into name arrays with a "-" placeholder entry.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace GameAnalyticsSDK.Setup
{
	public class Studio
	{
		public Studio(string name, string id, List<Game> games)
		{
			Name = name;
			ID = id;
			Games = games;
		}
		#region Properties
		public string Name
		{
			get;
			private set;
		}

		public string ID
		{
			get;
			private set;
		}
		public List<Game> Games
		{
			get;
			private set;
		}
		#endregion
		#region Methods
		/// <summary>
		/// Gets the studio names.
		/// </summary>
		/// <returns>The studio names.</returns>
		/// <param name="studios">Studios.</param>
		public static string[] GetStudioNames(List<Studio> studios, bool addFirstEmpty = true)
		{
			// A null list still yields a one-entry placeholder array, so callers never get null.
			if (studios == null)
			{
				return new string[] { "-" };
			}
			
			if (addFirstEmpty)
			{
				var studioNames = new string[studios.Count + 1];
				studioNames[0] = "-";

				var studioSpace = string.Empty;

				// Each name gets one more trailing space than the one before it, so studios A and
				// A yield -, A, and A plus one space, keeping equal names distinct.
				for (int i = 0; i < studios.Count; i++)
				{
					studioNames[i + 1] = studios[i].Name + studioSpace;
					studioSpace += " ";
				}

				return studioNames;
			}
			else
			{
				var studioNames = new string[studios.Count];

				var studioSpace = string.Empty;

				for (int i = 0; i < studios.Count; i++)
				{
					studioNames[i] = studios[i].Name + studioSpace;
					studioSpace += " ";
				}

				return studioNames;
			}
		}

		/// <summary>
		/// Gets the game names.
		/// </summary>
		/// <returns>The game names.</returns>
		/// <param name="index">Index.</param>
		/// <param name="studios">Studios name.</param>
		public static string[] GetGameNames(int index, List<Studio> studios)
		{
			// The index must be valid for a non-null list. A null list, or a studio whose games
			// are null, yields just the placeholder.
			if (studios == null || studios[index].Games == null)
			{
				return new string[] { "-" };
			}

			var gameNames = new string[studios[index].Games.Count + 1];
			gameNames[0] = "-";

			var studioSpace = string.Empty;

			// Game names get growing trailing spaces like studio names and sit one slot after the
			// leading "-".
			for (int i = 0; i < studios[index].Games.Count; i++)
			{
				gameNames[i + 1] = studios[index].Games[i].Name + studioSpace;
				studioSpace += " ";
			}

			return gameNames;
		}
		#endregion
	}
}
