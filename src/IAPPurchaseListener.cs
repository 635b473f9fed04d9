/*
 * Receives the outcome of a purchase, either success or failure.
 */
using UnityEngine;

public interface IAPPurchaseListener {
    void PurchaseSuccess();
    void PurchaseFailed();
}
