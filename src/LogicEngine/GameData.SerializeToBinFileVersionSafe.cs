/*
 * Produces the version-safe binary form of the game data as bytes, optionally saving them to a
 * file.
 */
using System;
using System.IO;
using System.Linq;
using Vectrosity;
using UnityEngine;
using Spine.Unity;
using Random = System.Random;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;

namespace LogicEngine {
	public static partial class GameData {
		public static void SerializeToBinFileVersionSafe(string fileName)
		{
			// WriteAllBytes creates or overwrites the file.
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public static byte[] SerializeBinVersionSafe()
		{
			// Disposes the writer after ToArray returns, or if serializing throws.
			using (GBufferWriter gBufferWriter = new GBufferWriter())
			{
				SerializeBinVersionSafe(gBufferWriter);
				return gBufferWriter.ToArray();
			}
		}
	}
}
