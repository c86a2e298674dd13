using System;

namespace GarneNo.net.Progress {
    /// <summary>
    /// Interface with progress infomation
    /// </summary>
    public interface IProgressInfo {
        /// <summary>
        /// Get total number of steps
        /// </summary>
        double TotalSteps {
            // A double, so steps may be fractional.
            get;
        }

        /// <summary>
        /// Append steps to the total number of steps
        /// </summary>
        /// <param name="stepsCount">steps to append</param>
        void AppendSteps( double stepsCount );

        /// <summary>
        /// Get or set status message
        /// </summary>
        string StatusMessage {
            // Shown alongside the progress as the current message.
            get;
            set;
        }

        /// <summary>
        /// Do one step
        /// </summary>
        void DoStep();
    }
}
