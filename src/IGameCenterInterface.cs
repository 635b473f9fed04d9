/*
 * Receives authentication outcomes: success, a retry in progress, or failure.
 */
using UnityEngine;

public interface IGameCenterInterface {
    void DidAuthenticateUser();
    void RetryingAuthenticateUser();
    void FailedAuthenticateUser();
}
