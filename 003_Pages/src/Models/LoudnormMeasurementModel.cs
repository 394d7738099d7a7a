/*
 * Carries one set of loudness figures read from JSON: measured integrated loudness, loudness
 * range, true peak and threshold plus a target offset as doubles, and the integrated-loudness and
 * true-peak targets as 64-bit integers.
 */
using Newtonsoft.Json;

namespace rallaLio.Models
{
    /// <summary>
    /// Each property is bound to its snake_case JSON key by JsonProperty, so the C# names can
    /// differ from the keys; a key missing from the input leaves its property at the type's
    /// default, 0.
    /// </summary>
    public class LoudnormMeasurementModel
    {
        /// <value>The measured integrated loudness.</value>
        [JsonProperty("measured_i")]
        public global::System.Double MeasuredI
        {
            get;
            set;
        }

        /// <value>The measured loudness range.</value>
        [JsonProperty("measured_lra")]
        public global::System.Double MeasuredLra
        {
            get;
            set;
        }

        /// <value>The measured true peak.</value>
        [JsonProperty("measured_tp")]
        public global::System.Double MeasuredTp
        {
            get;
            set;
        }

        /// <value>The measured threshold.</value>
        [JsonProperty("measured_threshold")]
        public global::System.Double MeasuredThreshold
        {
            get;
            set;
        }

        /// <value>The target offset.</value>
        [JsonProperty("target_offset")]
        public global::System.Double TargetOffset
        {
            get;
            set;
        }

        /// <value>The target integrated loudness.</value>
        [JsonProperty("target_i")]
        public global::System.Int64 TargetI
        {
            get;
            set;
        }

        /// <value>The target true peak.</value>
        [JsonProperty("target_tp")]
        public global::System.Int64 TargetTp
        {
            get;
            set;
        }
    }
}
