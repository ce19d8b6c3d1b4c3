/*
 * Shows a flight-type image for a shot, briefly and after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BallFlight : UI_Base
{
    private Image img_flight;

    protected override void UI_Path()
    {
        base.UI_Path();

        img_flight = transform.Find("Flight_IMG").GetComponent<Image>();
    }
    public void ShowFlight(E_FLIGHT e)
    {
        StartCoroutine(DelayFlight(e));
    }

    /// <summary>
    /// Loads the sprite named after the enum value from IMG/FlightType/, shows it after 1 second
    /// and hides it 2.5 seconds later. Earlier coroutines are not stopped.
    /// </summary>
    IEnumerator DelayFlight(E_FLIGHT e)
    {
        string path = "IMG/FlightType/" + e.ToString();
        img_flight.sprite = Resources.Load<Sprite>(path);
        yield return new WaitForSeconds(1f);
        img_flight.gameObject.SetActive(true);

        yield return new WaitForSeconds(2.5f);
        img_flight.gameObject.SetActive(false);
    }
   
}
