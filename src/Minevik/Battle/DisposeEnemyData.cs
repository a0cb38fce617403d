/*
 * Holds one enemy's reload cooldown: the published countdown, its subscription and the last
 * remaining value, which Clear cancels and resets to zero.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
namespace Minevik.Battle
{
	public class DisposeEnemyData
	{
		public IObservable<int> CooldownObservable = null;
		public IDisposable DisposableEnemy = null;
		public ObscuredFloat CurrentCooldown = 0;
		public DisposeEnemyData()
		{
			DisposableEnemy = null;
			CurrentCooldown = 0;
		}
		/// <summary>
        /// Cancel cooldown Observable
        /// </summary>
		public void Clear()
		{
			DisposableEnemy?.Dispose();
			CurrentCooldown = 0;
		}
	}

}
