// Stand-in for ootii MessageDispatcher: string-typed messages delivered at once to their listeners.
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages {
	public delegate void MessageHandler(IMessage message);

	public interface IMessage { string Type { get; } }

	class Message : IMessage { public string Type { get; set; } }

	public static class MessageDispatcher {
		static readonly Dictionary<string, MessageHandler> listeners = new Dictionary<string, MessageHandler>();
		public static void AddListener(string type, MessageHandler handler) {
			listeners.TryGetValue(type, out var h);
			listeners[type] = h + handler;
		}
		public static void RemoveListener(string type, MessageHandler handler) {
			if (listeners.TryGetValue(type, out var h)) listeners[type] = h - handler;
		}
		public static void SendMessage(string type) {
			// This stub writes every message type to the Unity log; the ootii dispatcher does not.
			Debug.Log("MessageDispatcher: " + type);
			if (listeners.TryGetValue(type, out var h)) h?.Invoke(new Message { Type = type });
		}
	}
}
