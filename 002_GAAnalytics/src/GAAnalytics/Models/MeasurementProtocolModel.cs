/*
 * The request body, whose lowercase property names serialize as the JSON keys.
 */
using System.Collections.Generic;

namespace GAAnalytics.Models
{
    /// <summary>
    /// The JSON body of a Measurement Protocol request
    /// </summary>
    public class MeasurementProtocolModel
    {
        public string client_id { get; set; }

        public bool non_personalized_ads { get; set; }

        public List<Event> events { get; set; }

        public void AddClientId(string clientId)
        {
            this.client_id = clientId;
        }

        public void SetAdsClicked(bool adsClicked)
        {
            // The value is inverted: clicked ads set non_personalized_ads to false, and unclicked
            // ads set it to true.
            this.non_personalized_ads = !adsClicked;
        }
    }
}
