/*
 * Same pool, but random draws read _random, the FGRandom that Seed creates; the parameterless
 * constructor sets neither objects nor seed.
 */
namespace FG.Common
{
	public class ObjectPoolSeeded<T> : GenericObjectPool<T>
	{
		private FGRandom _random;
		protected override float _randomValue
		{
			get { return _random.value; }
		}

		public ObjectPoolSeeded()
		{
		}

		public ObjectPoolSeeded(T[] objects, uint seed)
		{
			_objects = objects;
			Init();
			Seed(seed);
		}

		public void Seed(uint seed)
		{
			_random = FGRandom.Create(seed, 0);
		}
	}
}
