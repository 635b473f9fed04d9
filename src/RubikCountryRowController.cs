using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// A selectable row in the country list; selecting it starts a cube purchase for the row's country.
/// </summary>
public class RubikCountryRowController : MonoBehaviour {    
    public int countryId;

    /* Function when the row is selected */
    public void RowSelected() {
        // Hands the country id to the game controller singleton, which carries out the purchase
        // confirmation.
        RubikGameController.GetInstance().BuyTheCubeConfirmTapped(countryId);
    }
}
