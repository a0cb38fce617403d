using System;
using System.Collections.Generic;
using ELRERIA.Sound;
using UnityEngine;

namespace ELRERIA.Utils
{
    /// <summary>
    /// Reuses sound effect players: a rent hands out a returned one, or a new copy of the prefab
    /// under the parent; a returned player is deactivated until it is rented again.
    /// </summary>
    public class SoundEffectPool
    {
        private readonly SoundEffectPlayer prefab;
        private readonly Transform parent;
        private readonly Stack<SoundEffectPlayer> free = new Stack<SoundEffectPlayer>();

        public SoundEffectPool(SoundEffectPlayer prefab, Transform parent)
        {
            this.prefab = prefab;
            this.parent = parent;
        }

        /// <summary>Gives each subscriber one player at once, then completes.</summary>
        public IObservable<SoundEffectPlayer> RentAsync() => new Rent(this);

        public void Return(SoundEffectPlayer player)
        {
            player.gameObject.SetActive(false);
            free.Push(player);
        }

        private SoundEffectPlayer Take()
        {
            SoundEffectPlayer player = free.Count > 0 ? free.Pop() : UnityEngine.Object.Instantiate(prefab, parent);
            player.gameObject.SetActive(true);
            return player;
        }

        private sealed class Rent : IObservable<SoundEffectPlayer>, IDisposable
        {
            private readonly SoundEffectPool pool;
            public Rent(SoundEffectPool pool) { this.pool = pool; }

            public IDisposable Subscribe(IObserver<SoundEffectPlayer> observer)
            {
                observer.OnNext(pool.Take());
                observer.OnCompleted();
                return this;
            }

            public void Dispose() { }
        }
    }
}
