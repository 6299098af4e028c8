/*
 * Walks the owner's listener list lazily and hands out only entries that are not null and, for
 * engine objects, not destroyed. The first MoveNext takes a fresh enumerator over the list. Later
 * calls resume that enumerator from state 2, and state 1 marks the end, so further calls return
 * false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Attractor
{
    internal sealed partial class ListenerGenerator
    {
        /// <summary>
        /// Yields the listeners that are still there: null entries and destroyed components (which
        /// stay in the list as engine nulls) are left out.
        /// </summary>
        [Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<IAttractorListener>, IEnumerator
        {
            internal Attractor owner;

            internal IEnumerator<IAttractorListener> listeners;

            public Enumerator(Attractor owner)
            {
                this.owner = owner;
            }

            public override bool MoveNext()
            {
                switch (_state)
                {
                    case 1:
                        return false;
                    case 2:
                        break;
                    default:
                        listeners = owner.listeners.GetEnumerator();
                        break;
                }
                while (listeners.MoveNext())
                {
                    IAttractorListener l = listeners.Current;
                    // A destroyed component equals null only through the engine's bool conversion,
                    // so listeners that are not engine objects pass on the plain null check alone.
                    if (l != null && (!(l is UnityEngine.Object) || (UnityEngine.Object)l))
                        return Yield(2, l);
                }
                YieldDefault(1);
                return false;
            }
        }
    }
}
