using TouchScript.Gestures;
using TouchScript.Pointers;
using UnityEngine;
using TouchScript.Core;

namespace TouchScript
{
    /// <summary>
    /// Handles <see cref="Gesture">gestures</see> and dispatches <see cref="TouchEvent">touch events</see> to them.
    /// </summary>
    public sealed class GestureManager : MonoBehaviour
    {
        #region Public properties

        /// <summary>
        /// Gets a version of <see cref="IGestureManager"/> keeping all the behind-the-scenes machinery.
        /// Use this property to listen to gesture events or customize gesture manager settings.
        /// </summary>
        /// <value>The instance.</value>
        public static IGestureManager Instance
        {
            // A static access point for listening to gesture events and changing settings. The
            // actual instance is held by GestureManagerInstance.
            get { return GestureManagerInstance.Instance; }
        }
        #endregion
    }

}
