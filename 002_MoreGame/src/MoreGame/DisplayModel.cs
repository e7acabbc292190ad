/*
 * View data that PromoteManager builds from server items or bundled defaults; its textures stay
 * null until the matching image has been downloaded to disk.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

namespace MoreGame
{
	public class DisplayModel
	{
		public string desc;

		public Texture2D icon;

		public Texture2D banner;

		public Texture2D interstitial;

		public string textureId;

		public string launchUrl;

		public string link;

		public string appName;

		public string packageName;

		public string buttonText;

		public bool isNew;

		public string markType;

		public int roundAngle;
	}
}
