/*
 * Runtime marker bookkeeping: plain story markers are kept once each, while timer markers are
 * stored as independent copies that count down one per turn and hand their commands to game logic
 * on expiry.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine {
	public partial class MarkerSystem {
		
		public void NewTurn() {
			// Walks backwards so RemoveAt does not shift timers not yet visited; a timer at 1
			// drops to 0 and fires this turn.
			for (int i = TimerMarkers.Count - 1; i >= 0; i--) {
				var timerMarker = TimerMarkers[i];
				timerMarker.Value--;
				if (timerMarker.Value <= 0) {
					SM.GameLogic.AddCommands(timerMarker.GetCommands());
					TimerMarkers.RemoveAt(i);
				}
			}
		}

		public bool HasStoryMarker(StoryMarker marker) {
			return Markers.Contains(marker);
		}

		public void AddStoryMarker(StoryMarker marker) {
			TimerMarker timer;
			if ((timer = marker as TimerMarker) != null) {
				var timerCopy = new TimerMarker(timer);
				timerCopy.CopyFrom(timer);
				TimerMarkers.Add(timerCopy);
			} else if (!Markers.Contains(marker)) {
				Markers.Add(marker);
			}
		}

		public void RemoveStoryMarker(StoryMarker storyMarker) {
			if (Markers.Contains(storyMarker)) {
				Markers.Remove(storyMarker);
			} else {
				for (int i = TimerMarkers.Count - 1; i >= 0; i--) {
					if (TimerMarkers[i].ID == storyMarker.ID) {
						TimerMarkers.RemoveAt(i);
						break;
					}
				}
			}
		}
		public string EditorObjectName { get; set; }

		public long Static_ObjectID { get {
				return MarkerSystem_ObjectID;
			} }
	}
}
