using UnityEngine;
using System.Collections;
using Boo.Lang;

public partial class AudioSourcePool {
	internal sealed partial class InitialSources {
		/// <summary>
		/// Yields the sources already on the pool (on its children when it creates game objects),
		/// leaving out those that GetIdle or GetManagedIdle made before OnEnable, which sit in a
		/// pool slot already.
		/// </summary>
		[System.Serializable]
		internal sealed class Enumerator : GenericGeneratorEnumerator<AudioSource>, IEnumerator {
			internal AudioSourcePool owner;
			internal AudioSource[] sources;
			internal int index;
			public Enumerator (AudioSourcePool owner) {
				this.owner = owner;
			}
			public override bool MoveNext () {
				switch (_state) {
				case 1:
					return false;
				case 2:
					index++;
					break;
				default:
					sources = owner.createGameObjects ? owner.GetComponentsInChildren<AudioSource>() : owner.GetComponents<AudioSource>();
					index = 0;
					break;
				}
				while (index < sources.Length) {
					if (System.Array.IndexOf(owner.tempInitSources, sources[index]) < 0)
						return Yield(2, sources[index]);
					index++;
				}
				YieldDefault(1);
				return false;
			}
		}
	}
}
