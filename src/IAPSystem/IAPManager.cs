/*
 * Wraps Unity IAP for consumable products and reports each outcome through two events. Initialize
 * registers product ids and starts the store asynchronously. The store then calls OnInitialized,
 * which keeps the controller and extensions and prepares the receipt Validator. MakePurchase
 * checks that state and the product's availability before asking the store to buy, and the store
 * answers through ProcessPurchase or OnPurchaseFailed. Every failure path passes a store reason
 * through ConvertToFailureReason before raising OnPurchaseFailure, so listeners only ever see the
 * local FailureReason enum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace IAPSystem {
    /// <summary>
    /// IAP Manager class
    /// </summary>
    /// <seealso cref="IStoreListener" />
    public class IAPManager : Singleton<IAPManager>, IStoreListener {
        /// <summary>
        /// Both are set together in OnInitialized. Until then both are null and initialized reports
        /// false.
        /// </summary>
        private IStoreController _storeController;
        private IExtensionProvider _storeExtensionProvider;
        /// <summary>
        /// Created at construction but not usable for validation until OnInitialized calls its
        /// Initialize.
        /// </summary>
        private readonly Validator _purchaseValidator = new Validator();

        /// <summary>
        /// Delegate for purchase success
        /// </summary>
        /// <param name="productId">The product identifier</param>
        public delegate void PurchaseSucceeded( string productId );

        /// <summary>
        /// Delegate for purchase failure
        /// </summary>
        /// <param name="productId">The product identifier</param>
        /// <param name="failureReason">The failure reason</param>
        public delegate void PurchaseFailure( string productId, FailureReason failureReason );

        /// <summary>
        /// Local copy of the store's failure reasons, passed to OnPurchaseFailure listeners.
        /// ConvertToFailureReason picks the value.
        /// </summary>
        public enum FailureReason {
            PurchasingUnavailable      = 0,
            ExistingPurchasePending    = 1,
            ProductUnavailable         = 2,
            SignatureInvalid           = 3,
            UserCancelled              = 4,
            PaymentDeclined            = 5,
            DuplicateTransaction       = 6,
            Unknown                    = 7
        }

        /// <summary>
        /// Event triggered when a purchase succeeds
        /// </summary>
        public event PurchaseSucceeded OnPurchaseSucceeded;

        /// <summary>
        /// Event triggered if purchase fails
        /// </summary>
        public event PurchaseFailure OnPurchaseFailure;

        /// <summary>
        /// Gets a value indicating whether this <see cref="IAPManager"/> is initialized.
        /// </summary>
        /// <value>
        ///   <c>true</c> if initialized; otherwise, <c>false</c>.
        /// </value>
        public bool initialized {
            get { return _storeController != null && _storeExtensionProvider != null; }
        }

        /// <summary>
        /// Initializes the purchasing system with the specified consumable products.
        /// </summary>
        /// <param name="consumableProductIds">The consumable product ids.</param>
        public void Initialize( List<string> consumableProductIds ) {
            // Only a completed OnInitialized counts here. After OnInitializeFailed the fields are
            // still null, so a later call tries again.
            if( initialized ) {
                LogE.Warning( this, "[IAPManager] Skipping attempt to reinitialize" );

                return;
            }

            var builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

            // A null list throws here. Every id is registered as consumable, the only type the
            // purchase callbacks act on.
            consumableProductIds.ForEach( ( productId ) => {
                                              builder.AddProduct( productId, ProductType.Consumable );
                                          } );

            // Returns at once. The store later calls OnInitialized or OnInitializeFailed on this
            // object.
            UnityPurchasing.Initialize( this, builder );
        }

        /// <summary>
        /// Makes the purchase.
        /// </summary>
        public void MakePurchase( string productId ) {
            if( !initialized ) {
                LogE.Warning( this, "[IAPManager] not initialized, MakePurchase failed" );
                // Uses the same event as store-reported failures, so callers handle one path. The
                // reason reaches listeners as FailureReason.PurchasingUnavailable.
                TriggerOnPurchaseFailure( productId, PurchaseFailureReason.PurchasingUnavailable );

                return;
            }

            var product = _storeController.products.WithID( productId );
            // WithID yields null for an id not registered in Initialize. Both that case and an
            // unpurchasable product raise ProductUnavailable without contacting the store.
            if( product == null || !product.availableToPurchase ) {
                LogE.WarningFormat( this, "[IAPManager] Product {0} unavailable, MakePurchase failed", productId );
                TriggerOnPurchaseFailure( productId, PurchaseFailureReason.ProductUnavailable );

                return;
            }

            // The outcome is not a return value: it arrives later in ProcessPurchase or
            // OnPurchaseFailed.
            LogE.MessageFormat( this, "[IAPManager] Purchasing product asychronously: '{0}'", product.definition.id );

            // asynchronously
            _storeController.InitiatePurchase( product );
        }

        public void OnInitialized( IStoreController controller, IExtensionProvider extensions ) {
            _storeController          = controller;
            _storeExtensionProvider   = extensions;

            // Must happen before any ProcessPurchase, since Validate uses the
            // CrossPlatformValidator built here.
            _purchaseValidator.Initialize();
        }

        public void OnInitializeFailed( InitializationFailureReason error ) {
            // Only logs. The fields stay null, so MakePurchase keeps reporting
            // PurchasingUnavailable.
            LogE.Error( this, error );
        }

        public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs args ) {
            // Non-consumable purchases are completed silently, and no event is raised.
            if( args.purchasedProduct.definition.type != ProductType.Consumable ) {
                LogE.Warning( this, "[IAPManager] ProcessPurchase ignoring invalid purchase type" );

                // Complete tells the store the transaction is finished, so it is not delivered
                // again. All three paths in this method return it.
                return PurchaseProcessingResult.Complete;
            }

            // Validate receipt
            if( !_purchaseValidator.Validate( args ) ) {
                LogE.Warning( this, "[IAPManager] ProcessPurchase purchase validation failed" );
                TriggerOnPurchaseFailure( args.purchasedProduct.definition.id, PurchaseFailureReason.SignatureInvalid );

                // A receipt that fails validation is still completed. Subscribers get
                // SignatureInvalid and no success event for that transaction.
                return PurchaseProcessingResult.Complete;
            }

            TriggerOnPurchaseSucceeded( args.purchasedProduct.definition.id );

            return PurchaseProcessingResult.Complete;
        }

        /// <summary>
        /// Called when [purchase failed].
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="failureReason">The failure reason.</param>
        public void OnPurchaseFailed( Product product, PurchaseFailureReason failureReason ) {
            // Same filter as ProcessPurchase: failures for non-consumables raise no event.
            if( product.definition.type != ProductType.Consumable ) {
                LogE.Warning( this, "[IAPManager] ProcessPurchase ignoring invalid purchase type" );

                return;
            }

            TriggerOnPurchaseFailure( product.definition.id, failureReason );
        }

        protected void TriggerOnPurchaseSucceeded( string productId ) {
            // The null-conditional invoke makes raising with no subscribers a no-op.
            OnPurchaseSucceeded?.Invoke( productId );
        }
        protected void TriggerOnPurchaseFailure( string productId, PurchaseFailureReason purchaseFailureReason ) {
            OnPurchaseFailure?.Invoke( productId, ConvertToFailureReason( purchaseFailureReason ) );
        }

        /// <summary>
        /// Maps each store reason to the local value of the same name. Unknown and any value not
        /// listed fall through to FailureReason.Unknown.
        /// </summary>
        protected FailureReason ConvertToFailureReason( PurchaseFailureReason originalReason ) {
            switch( originalReason ) {
            case PurchaseFailureReason.PurchasingUnavailable   : return FailureReason.PurchasingUnavailable;
            case PurchaseFailureReason.ExistingPurchasePending : return FailureReason.ExistingPurchasePending;
            case PurchaseFailureReason.ProductUnavailable      : return FailureReason.ProductUnavailable;
            case PurchaseFailureReason.SignatureInvalid        : return FailureReason.SignatureInvalid;
            case PurchaseFailureReason.UserCancelled           : return FailureReason.UserCancelled;
            case PurchaseFailureReason.PaymentDeclined         : return FailureReason.PaymentDeclined;
            case PurchaseFailureReason.DuplicateTransaction    : return FailureReason.DuplicateTransaction;
            case PurchaseFailureReason.Unknown                 :
            default:                                             return FailureReason.Unknown;
            }
        }

        /// <summary>
        /// Wraps CrossPlatformValidator. Initialize must be called before Validate.
        /// </summary>
        protected class Validator {
            private CrossPlatformValidator _validator;

            public Validator() {
            }

            public void Initialize() {
                // Built from the Google Play and Apple tangle data and the app identifier.
                _validator = new CrossPlatformValidator( GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier );
            }

            public bool Validate( PurchaseEventArgs args ) {
                var valid = true;
                try {
                    // A valid receipt returns normally. Only IAPSecurityException marks a receipt
                    // invalid; any other exception escapes to ProcessPurchase.
                    _validator.Validate( args.purchasedProduct.receipt );
                }
                catch( IAPSecurityException e ) {
                    Debug.Log( "[IAPManager] Invalid receipt: " + e );
                    valid = false;
                }

                return valid;
            }
        }
    }
}
