using System;
using System.Collections.Generic;
using TouchScript.Pointers;

namespace TouchScript
{
    /// <summary>
    /// Event arguments with a list of <see cref="Pointer"/>s.
    /// </summary>
    public class PointerEventArgs : EventArgs
    {
        #region Public properties

        /// <summary>
        /// Gets the pointers associated with the event.
        /// </summary>
        /// <value>List of pointers.</value>
        public IList<Pointer> Pointers { get; private set; }

        #endregion

        #region Private functions

        /// <summary>
        /// A single args object is shared by every event raised through the cache.
        /// </summary>
        private static PointerEventArgs instance;

        /// <summary>
        /// A private constructor forces callers to go through GetCachedEventArgs.
        /// </summary>
        private PointerEventArgs() {}

        #endregion

        #region Public static functions

        /// <summary>
        /// Gets a cached object or creates a new one.
        /// </summary>
        /// <param name="pointers">A list of pointers.</param>
        public static PointerEventArgs GetCachedEventArgs(IList<Pointer> pointers)
        {
            // Each call overwrites Pointers on the same object, so handlers must not keep the args
            // or its list after the event returns.
            if (instance == null) instance = new PointerEventArgs();
            instance.Pointers = pointers;
            return instance;
        }

        #endregion
    }
}
