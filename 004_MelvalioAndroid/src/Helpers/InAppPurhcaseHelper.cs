/*
 * Wraps the in-app billing plugin for two one-time products and records ownership as boolean
 * settings keyed by product id. Each operation connects to billing, does its work and disconnects
 * in a finally block. A purchase whose payment is still pending is remembered under the
 * PendingPurchase setting, so CheckPendingPurchase can later unlock it or clear the entry. A
 * purchased item that is not yet acknowledged is finalized before the feature is unlocked, and
 * results are reported in non-cancelable alert dialogs on the constructor's activity.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Plugin.InAppBilling;
using Plugin.Settings;

namespace Melvalio.Android.Helpers
{
	public class InAppPurhcaseHelper
	{
		private BaseActivity _baseActivity;
		
		/// <summary>
		/// These ids are sent to the store and are also the settings keys that PurhcaseItem sets to
		/// true to unlock a feature.
		/// </summary>
		public static string MultiHud = "com.obnolia.melvalio.multihud";
		public static string RangeCard = "com.obnolia.melvalio.rangecards";
		
		public InAppPurhcaseHelper(BaseActivity viewController)
		{
			_baseActivity = viewController;
		}
		
		public async Task<bool> PurchaseMultiHud()
		{
			return await PurhcaseItem(MultiHud);
		}
		
		public async Task<bool> PurchaseRangeCards()
		{
			return await PurhcaseItem(RangeCard);
		}
		
		/// <summary>
		/// Does nothing unless an earlier pending purchase saved a token. The token is looked up
		/// among the store's current purchases, and if no purchase matches, the saved token stays
		/// for the next check.
		/// </summary>
		public async Task CheckPendingPurchase()
		{
			var purchaseToken = CrossSettings.Current.GetValueOrDefault("PendingPurchase", (string)null); 
			
			if (purchaseToken != null) 
			{
				var billing = CrossInAppBilling.Current;
				try 
				{
					var connected = await billing.ConnectAsync();
					if (!connected)
						return;
					
					var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
					var purchase = purchases.FirstOrDefault(i => i.PurchaseToken == purchaseToken);
					
					if (purchase != null) 
					{
						//Check if this shouldn't still be pending
						if (purchase.State == PurchaseState.PaymentPending) 
						{
							//Still pending
							CrossSettings.Current.AddOrUpdateValue("PendingPurchase", purchase.PurchaseToken); //Update purchase token if there is more than one.
							new AlertDialog.Builder(_baseActivity)
								.SetTitle("Purchase Pending")
								.SetMessage("You have a pending purchase. You will have access to this item when the payment completes.")
								.SetCancelable(false)
								.SetNegativeButton("Ok", (o, eventArgs) => 
								{
								})
								.Show();
						} 
						else if (purchase.State == PurchaseState.Purchased) 
						{
							//Purchased
							CrossSettings.Current.Remove("PendingPurchase");
							// IsAcknowledged is nullable; when it has no value, neither branch
							// runs and nothing is unlocked, although the pending token was already
							// removed above.
							if (purchase.IsAcknowledged.HasValue && !purchase.IsAcknowledged.Value) 
							{
								await billing.FinalizePurchaseAsync(purchase.PurchaseToken);
								CrossSettings.Current.AddOrUpdateValue(purchase.ProductId, true); //give user...whatever they purchased
							}
							else if (purchase.IsAcknowledged.HasValue && purchase.IsAcknowledged.Value) 
							{
								CrossSettings.Current.AddOrUpdateValue(purchase.ProductId, true); //give user...
							}
						}
						else 
						{
							// Any state other than pending or purchased counts as failed, and the
							// token is dropped so this check does not repeat.
							CrossSettings.Current.Remove("PendingPurchase");
							new AlertDialog.Builder(_baseActivity)
								.SetTitle("Pending Purchase Error")
								.SetMessage("Your pending purchase was unsuccessful. Please try again.")
								.SetCancelable(false)
								.SetNegativeButton("Ok", (o, eventArgs) => 
								{
								})
								.Show();
						}
					}
				}
				catch (Exception ex) 
				{
					
				}
				finally 
				{
					// Runs on every path once a token exists, including the early return when the
					// connection fails.
					await billing.DisconnectAsync();
				}
			}
		}
		
		/// <summary>
		/// Returns true only when the store reports the item as purchased and its acknowledged flag
		/// has a value. A null result, a pending payment or any exception leaves the result false.
		/// </summary>
		private async Task<bool> PurhcaseItem(string id)
		{
			bool purchased = false;
			var billing = CrossInAppBilling.Current;
			try 
			{
				var connected = await billing.ConnectAsync();
				if (!connected)
					return false;
				
				// The finally block hides this dialog on every exit, including the not-connected
				// return that happens before it is shown.
				_baseActivity.ShowProgressDialog();
				
				var purchase = await billing.PurchaseAsync(id, ItemType.InAppPurchase);
				
				//Check purchase
				if (purchase == null) 
				{
					//An error occurred
					new AlertDialog.Builder(_baseActivity)
						.SetTitle("Purchase Error")
						.SetMessage("You may have already purchased this item. Try restoring past purchases.")
						.SetCancelable(false)
						.SetNegativeButton("Ok", (o, eventArgs) => 
						{
						})
						.Show();
				}
				else if (purchase.State == PurchaseState.PaymentPending) 
				{
					//Still pending
					CrossSettings.Current.AddOrUpdateValue("PendingPurchase", purchase.PurchaseToken);
					new AlertDialog.Builder(_baseActivity)
						.SetTitle("Purchase Pending")
						.SetMessage("You will have access to this item when the payment completes.")
						.SetCancelable(false)
						.SetNegativeButton("Ok", (o, eventArgs) => 
						{
						})
						.Show();
				}
				else if (purchase.State == PurchaseState.Purchased) 
				{
					//Purchased
					if (purchase.IsAcknowledged.HasValue && !purchase.IsAcknowledged.Value) 
					{
						// Finalizing comes first, so the unlock flag is written only if
						// acknowledgement did not throw; an exception jumps to a catch and
						// purchased stays false.
						await billing.FinalizePurchaseAsync(purchase.PurchaseToken);
						purchased = true;
						CrossSettings.Current.AddOrUpdateValue(id, true);
					}            
					else if (purchase.IsAcknowledged.HasValue && purchase.IsAcknowledged.Value) 
					{
						purchased = true;
						CrossSettings.Current.AddOrUpdateValue(id, true);
					}
				}
			} 
			catch (InAppBillingPurchaseException purchaseEx) 
			{
				// Purchase errors outside the four cases below leave the message empty, so no
				// dialog appears for them.
				string message = string.Empty;
				
				switch (purchaseEx.PurchaseError) 
				{
				case PurchaseError.AppStoreUnavailable:
					message = "Currently the app store seems to be unavailable. Try again later.";
					break;
				case PurchaseError.BillingUnavailable:
					message = "Billing seems to be unavailable, please try again later.";
					break;
				case PurchaseError.PaymentInvalid:
					message = "Payment seems to be invalid, please try again.";
					break;
				case PurchaseError.PaymentNotAllowed:
					message = "Payment does not seem to be enabled/allowed, please try again.";
					break;
				}
				
				if (!string.IsNullOrWhiteSpace(message)) 
				{
					new AlertDialog.Builder(_baseActivity)
						.SetTitle("Purchase Error")
						.SetMessage(message)
						.SetCancelable(false)
						.SetNegativeButton("Ok", (o, eventArgs) => 
						{
						})
						.Show();
				}
			} 
			catch (Exception ex) 
			{
			} 
			finally 
			{
				_baseActivity.HideProgressDialog();
				await billing.DisconnectAsync();
			}
			
			return purchased;
		}
		
		public async Task<InAppBillingProduct> GetMultiHudInAppPurchase()
		{
			try
			{
				var connected = await CrossInAppBilling.Current.ConnectAsync();
				
				// Returns the first product the store reports, or null if it reports none; any
				// exception returns an empty product object instead.
				var items = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.InAppPurchase, "com.obnolia.melvalio.multihud");
				
				return items.ToList().FirstOrDefault();
			}
			catch (Exception ex)
			{
				return new InAppBillingProduct();
			}
			finally
			{
				await CrossInAppBilling.Current.DisconnectAsync();
			}
		}
		
		public async Task<InAppBillingProduct> GetRangeCardsInAppPurchase() 
		{
			try
			{
				var connected = await CrossInAppBilling.Current.ConnectAsync();
				
				// Same connect, query and disconnect pattern as GetMultiHudInAppPurchase, applied
				// to the range cards product.
				var items = await CrossInAppBilling.Current.GetProductInfoAsync(ItemType.InAppPurchase, "com.obnolia.melvalio.rangecards");
				
				return items.ToList().FirstOrDefault();
			}
			catch (Exception ex)
			{
				return new InAppBillingProduct();
			}
			finally
			{
				await CrossInAppBilling.Current.DisconnectAsync();
			}
		}
		
		/// <summary>
		/// Treats any stored purchase with this product id as proof of ownership, unless one of
		/// them is still pending, in which case nothing is unlocked.
		/// </summary>
		public async Task RestorePurchases(string productId) 
		{
			var billing = CrossInAppBilling.Current;
			try 
			{
				var connected = await billing.ConnectAsync();
				if (!connected) 
				{
					return;
				}
				
				_baseActivity.ShowProgressDialog();
				var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
				
				// A null purchase list is handled the same way as a list with no matching product
				// and leads to the "No Purchases Found" dialog.
				if (purchases != null && purchases.Any(p => p.ProductId == productId)) 
				{
					if (purchases.Any(p => p.ProductId == productId && p.State == PurchaseState.PaymentPending)) 
					{
						new AlertDialog.Builder(_baseActivity)
							.SetTitle("Purchase Pending")
							.SetMessage("You have a pending purchase. You can restore this item when the payment completes.")
							.SetCancelable(false)
							.SetNegativeButton("Ok", (o, eventArgs) => 
							{
							})
							.Show();
						return;
					}
					
					new AlertDialog.Builder(_baseActivity)
						.SetTitle("Purchase Restored")
						.SetMessage("Your purchase has been restored and is ready to use.")
						.SetCancelable(false)
						.SetNegativeButton("Ok", (o, eventArgs) => 
						{
						})
						.Show();
					// The setting is written right after the dialog is shown, because Show does
					// not wait for the user to tap Ok.
					CrossSettings.Current.AddOrUpdateValue(productId, true); //unlock feature
				}
				else 
				{
					new AlertDialog.Builder(_baseActivity)
						.SetTitle("No Purchases Found")
						.SetMessage("Please purchase before trying to restore.")
						.SetCancelable(false)
						.SetNegativeButton("Ok", (o, eventArgs) => 
						{
						})
						.Show();
				}
			}           
			catch (InAppBillingPurchaseException purchaseEx) 
			{
				// Billing plugin errors are shown with the plugin's own message; other exceptions
				// produce no dialog, and only the finally block runs.
				new AlertDialog.Builder(_baseActivity)
					.SetTitle("Restore Error")
					.SetMessage(purchaseEx.Message)
					.SetCancelable(false)
					.SetNegativeButton("Ok", (o, eventArgs) => 
					{
					})
					.Show();
			} 
			catch (Exception ex) 
			{
			} 
			finally 
			{
				_baseActivity.HideProgressDialog();
				await billing.DisconnectAsync();
			}
		}
	}
}
