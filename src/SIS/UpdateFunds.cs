/*
 * Shows a currency balance in a text label. When a purchase succeeds or database data updates, it
 * animates the number from the last shown value to the newly stored balance over a set duration.
 * Handlers are subscribed only while the component is enabled. Each update stops the running count
 * coroutine by its tag before starting another, so only one count runs per tag.
 */
using UnityEngine;
using TMPro;
using MEC;
using System.Collections.Generic;

namespace SIS
{
    public class UpdateFunds : MonoBehaviour 
    {
        public TextMeshProUGUI label;
        public float duration = 2;
        public string currency;
        public string tagHandle;

        /// <summary>
        /// This is the last value shown, and the next count starts from it, even partway through an
        /// animation.
        /// </summary>
        private long curValue; 

        private void Start()
        {
            long value = UserDatabaseController.GetCurrency(currency);
            label.text = value.ToString();
            curValue = value; 
        }

        private void OnEnable()
        {
            IAPManager.purchaseSucceededEvent += UpdateValue;
            DBManager.updatedDataEvent += UpdateValue;
        }

        private void OnDisable()
        {
            IAPManager.purchaseSucceededEvent -= UpdateValue;
            DBManager.updatedDataEvent -= UpdateValue;
        }

        private void UpdateValue()
        {
            UpdateValue(null);
        }

        private void UpdateValue(string s)
        {
            Timing.KillCoroutines(tagHandle);
            if(gameObject.activeSelf)
            {
                Timing.RunCoroutine(CountTo(UserDatabaseController.GetCurrency(currency)), tagHandle);
            }
        }

        IEnumerator<float> CountTo( long target )
        {
            long start = curValue;
            for (float timer = 0; timer < duration; timer += Time.deltaTime)
            {
                float progress = timer/duration;
                // For example, counting from 100 to 200 shows 150 at the halfway point.
                curValue = (int) Mathf.Lerp(start, target, progress);
                label.text = curValue.ToString();
                yield return Timing.WaitForOneFrame; 
            }

            curValue = target;
            label.text = curValue.ToString();
        }
    }
}
