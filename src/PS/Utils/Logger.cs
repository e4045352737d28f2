/*
 * Static logging front end that routes messages through a lazily created singleton to the engine's
 * Debug log, choosing error, warning or plain output by message type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PS.Utils
{
	public class Logger
	{
		private static Logger instance;
		
		public const string MSG_TYPE_DEFAULT = "default";
		public const string MSG_TYPE_ERROR   = "error";
		public const string MSG_TYPE_WARNING = "warning";
		
		private List<string> messageTypes;
		
		public Logger()
		{
		}
		public static Logger Instance
		{
			get
			{
				if( instance == null )
				{
					instance = new Logger();
					// The accepted list is filled once here; a type string missing from it, such
					// as a misspelt one, makes the log call drop the message.
					instance.messageTypes = new List<string>()
					{
						MSG_TYPE_DEFAULT,
						MSG_TYPE_ERROR,
						MSG_TYPE_WARNING
					};
				}
				return instance;
			}
		}
		
		public static void Log( string message, string messageType = MSG_TYPE_DEFAULT )
		{
			// Plain Log passes no context object, so the message is not linked to a scene object.
			Instance.InstanceLog( message, messageType, null );
		}
		
		public static void LogWarning( string message, UnityEngine.Object context = null )
		{
			Instance.InstanceLog( message, MSG_TYPE_WARNING, context );
		}
		
		public static void LogError( string message, UnityEngine.Object context = null )
		{
			Instance.InstanceLog( message, MSG_TYPE_ERROR, context );
		}
		
		private void InstanceLog( string message, string messageType = MSG_TYPE_DEFAULT, UnityEngine.Object context = null )
		{
			// Only the types listed in messageTypes are written; the type picks the engine's log level.
			if( !messageTypes.Contains( messageType ) )
				return;
			if( messageType == MSG_TYPE_ERROR )
				Debug.LogError( message, context );
			else if( messageType == MSG_TYPE_WARNING )
				Debug.LogWarning( message, context );
			else
				Debug.Log( message, context );
		}
	}
}
