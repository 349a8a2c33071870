/*
 * Sets up Firebase Cloud Messaging as a singleton. Awake starts an asynchronous dependency check,
 * and the default app is stored only if the check reports Available; isInitialized tests for that
 * stored app. The public methods turn token registration on init on or off, and they subscribe or
 * unsubscribe the token and message handlers. A flag keeps those handlers from being attached
 * twice. Received tokens and messages are only logged.
 */
using AdvancedInspector;
using Firebase;
using Firebase.InstanceId;
using Firebase.Messaging;
using RSG;
using UnityEngine;

namespace NotificationSystem
{
	public class FirebaseNotificationManager : Singleton<FirebaseNotificationManager>
	{
		[Inspect]
		public bool isInitialized
		{
			// Stays false until the dependency check finishes successfully, so calls made right
			// after Awake find the manager uninitialized.
			get { return _app != null; }
		}

		[Inspect]
		protected bool tokenRegistrationEnabled
		{
			get { return FirebaseMessaging.TokenRegistrationOnInitEnabled; }
			set { FirebaseMessaging.TokenRegistrationOnInitEnabled = value; }
		}

		[Inspect]
		protected bool _isSubscribed;
		
		[Inspect]
		protected FirebaseApp _app;

		public void Initialize()
		{
			FirebaseApp
			.CheckAndFixDependenciesAsync()
			.ContinueWith( task =>
			{
				Firebase.DependencyStatus dependencyResult = task.Result;
		        if ( dependencyResult == Firebase.DependencyStatus.Available )
				{
					_app = FirebaseApp.DefaultInstance;
		        }
		        else
		        {
		          LogE.ErrorFormat( this, "Could not resolve all Firebase dependencies: {0}", dependencyResult );
		        }
			} );
		}

		public IPromise<bool> RequestPermission()
		{
			var promise = new Promise<bool>();

			if ( !isInitialized )
			{
				// Resolves false at once instead of waiting for a check still in progress. On both
				// paths, the returned promise is already settled.
				promise.Resolve( false );
				return promise;
			}

			SubscribeToEvents();

			tokenRegistrationEnabled = true;

			promise.Resolve( true );
			return promise;
		}

		public void EnableNotifications()
		{
			tokenRegistrationEnabled = true;

			SubscribeToEvents();

			// The token is fetched only so it can be logged; it is not stored.
			FirebaseInstanceId.DefaultInstance.GetTokenAsync().ContinueWith( task =>
			{
				LogE.Log( this, "[NotificationManager] Got Registration Token: " + task.Result );
			} );
		}

		public void DisableNotifications()
		{
			tokenRegistrationEnabled = false;

			UnsubscribeFromEvents();
			
			FirebaseInstanceId.DefaultInstance.DeleteTokenAsync().ContinueWith( task =>
			{
				LogE.Log( this, "[NotificationManager] Deleted Token." );
			} );
		}

		protected void SubscribeToEvents()
		{
			// With the flag, repeated enable calls attach each handler once, and
			// UnsubscribeFromEvents removes them only if they were attached.
			if ( _isSubscribed )
				return;

			FirebaseMessaging.TokenReceived += OnTokenReceived;
			FirebaseMessaging.MessageReceived += OnMessageReceived;

			_isSubscribed = true;
		}

		protected void UnsubscribeFromEvents()
		{
			if ( !_isSubscribed )
				return;

			FirebaseMessaging.TokenReceived -= OnTokenReceived;
			FirebaseMessaging.MessageReceived -= OnMessageReceived;

			_isSubscribed = false;
		}

		protected void OnTokenReceived( object sender, TokenReceivedEventArgs token )
		{
			LogE.Log( this, "[NotificationManager] Received Registration Token: " + token.Token );
		}

		protected void OnMessageReceived( object sender, MessageReceivedEventArgs e )
		{
			LogE.Log( this, "[NotificationManager] Received a new message: " + e.Message );
		}

		protected override void AwakeBehavior()
		{
			base.AwakeBehavior();

			Initialize();
		}
	}
}
