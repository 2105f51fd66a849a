/*
 * Serializable base class whose Load and Unload hooks are empty virtual methods for subclasses to
 * override.
 */
using System;
using UnityEngine;

namespace VALSAFEN
{
    [Serializable]
    public class MusicModifier
    {
        #region Engine methods

        #endregion

        #region Public

        public virtual void Load()
        {

        }

        public virtual void Unload()
        {

        }

        #endregion
    }
}
