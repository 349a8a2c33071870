using System.Collections.Generic;
using System.Threading;
using Firebase.InstanceId;
using Firebase.Messaging;
using HapticSystem;
using IAPSystem;
using NotificationSystem;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Feedback = iOSHapticFeedback.iOSFeedbackType;
using Reason = IAPSystem.IAPManager.FailureReason;

namespace Games.Tests {
  public class ServicesTests {
    static List<Reason> Failures (IAPManager iap) {
      var failures = new List<Reason>();
      iap.OnPurchaseFailure += (id, reason) => failures.Add(reason);
      return failures;
    }

    // Purchase before Initialize, of an unknown id, and declined by the store each report their failure.
    [Fact]
    public void IAP_FailuresReported () {
      Host.Start();
      var iap = IAPManager.instance;
      var failures = Failures(iap);
      iap.MakePurchase("coins");
      iap.Initialize(new List<string> { "coins" });
      Assert.True(iap.initialized);
      iap.MakePurchase("gems");
      iap.MakePurchase("coins");
      Assert.Equal(new[] { Reason.PurchasingUnavailable, Reason.ProductUnavailable, Reason.PaymentDeclined }, failures);
    }

    // A paid answer's receipt is rejected → SignatureInvalid, no success; non-consumable failures raise nothing.
    [Fact]
    public void IAP_ReceiptRejectedAndNonConsumableIgnored () {
      Host.Start();
      var iap = IAPManager.instance;
      var failures = Failures(iap);
      var succeeded = 0;
      iap.OnPurchaseSucceeded += id => succeeded++;
      iap.Initialize(new List<string> { "coins" });
      UnityPurchasing.answerPaid = true;
      try { iap.MakePurchase("coins"); } finally { UnityPurchasing.answerPaid = false; }
      Assert.Equal(new[] { Reason.SignatureInvalid }, failures);
      Assert.Equal(0, succeeded);
      // The stand-in store, answering the manager with a product of another type than Consumable.
      UnityPurchasing.Initialize(iap, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct("pass", ProductType.NonConsumable));
      iap.MakePurchase("pass");
      Assert.Single(failures);
    }

    // Initializes on wake; RequestPermission false before that, true after.
    [Fact]
    public void Notifications_InitializeOnWakeThenPermission () {
      Host.Start();
      var root = Host.Inactive("Notifications");
      var manager = root.AddComponent<FirebaseNotificationManager>();
      bool? granted = null;
      manager.RequestPermission().Then(ok => granted = ok);
      Assert.False(granted);
      root.SetActive(true);
      Assert.True(SpinWait.SpinUntil(() => manager.isInitialized, 10000));
      manager.RequestPermission().Then(ok => granted = ok);
      Assert.True(granted);
      manager.DisableNotifications();
    }

    // Enable subscribes once, and the new token and a message reach their handlers; Disable unsubscribes and deletes the token.
    [Fact]
    public void Notifications_EnableDisableSubscribeAndToken () {
      Host.Start();
      var manager = FirebaseNotificationManager.instance;
      var before = FirebaseMessaging.tokenReceivedHandlers;
      manager.EnableNotifications();
      manager.EnableNotifications();
      Assert.Equal(before + 1, FirebaseMessaging.tokenReceivedHandlers);
      Assert.True(FirebaseMessaging.TokenRegistrationOnInitEnabled);
      var token = FirebaseInstanceId.DefaultInstance.token;
      Assert.Contains(Debug.logs, l => l.Contains("Received Registration Token: " + token));
      FirebaseMessaging.Deliver(new FirebaseMessage());
      manager.DisableNotifications();
      FirebaseMessaging.Deliver(new FirebaseMessage());
      Assert.Single(Debug.logs, l => l.Contains("Received a new message"));
      Assert.Equal(before, FirebaseMessaging.tokenReceivedHandlers);
      Assert.False(FirebaseMessaging.TokenRegistrationOnInitEnabled);
      Assert.Null(FirebaseInstanceId.DefaultInstance.token);
      FirebaseMessaging.TokenRegistrationOnInitEnabled = true;
    }

    // Trigger sums a frame's requests into one impact played in Update, not carried over.
    [Fact]
    public void Haptics_TriggerSumsWithinFrame () {
      Host.Start();
      iOSHapticFeedback.triggered.Clear();
      var haptics = HapticManager.instance;
      haptics.Trigger(0.3f);
      haptics.Trigger(0.3f);
      haptics.Trigger(0.3f);
      Assert.Empty(iOSHapticFeedback.triggered);
      Engine.Frame();
      Engine.Frame();
      Assert.Equal(new[] { Feedback.ImpactHeavy }, iOSHapticFeedback.triggered);
    }

    // TriggerNow by thirds, TriggerSuccess, the example's GUI buttons (a click between buttons plays none).
    [Fact]
    public void Haptics_ThirdsSuccessAndExampleButtons () {
      Host.Start();
      iOSHapticFeedback.triggered.Clear();
      var haptics = HapticManager.instance;
      haptics.TriggerNow(0.33f);
      haptics.TriggerNow(0.5f);
      haptics.TriggerNow(0.7f);
      haptics.TriggerSuccess();
      new GameObject("Example").AddComponent<iOSHapticFeedbackExample>();
      Input.ClickMouse(new Vector2(150, 265));
      Engine.Frame();
      Input.ClickMouse(new Vector2(150, 55));
      Engine.Frame();
      Assert.Equal(new[] { Feedback.ImpactLight, Feedback.ImpactMedium, Feedback.ImpactHeavy, Feedback.Success, Feedback.Success }, iOSHapticFeedback.triggered);
    }
  }
}
