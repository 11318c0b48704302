/*
 * Extension methods that let callers create pools, spawn, recycle and release through
 * PoolingManager without naming it. Each forwards straight to a static PoolingManager method,
 * taking prefab and poolSize from a PoolingObject or using the GameObject itself as the prefab.
 */
namespace DorbeLix.GenericPooling
{
		using UnityEngine;
        using System.Linq.Expressions;

        public static class PoolingExtensions
		{
				public static void CreatePool(this PoolingObject obj)
				{
						PoolingManager.CreatePool(obj.prefab, obj.poolSize);
				}

				public static void CreatePool(this GameObject obj, int size)
				{
						PoolingManager.CreatePool(obj, size);
				}

				/// <summary>
				/// Overloads that omit a value pass defaults: null parent, Vector3.zero position
				/// and Quaternion.identity rotation.
				/// </summary>
				public static GameObject Spawn(this PoolingObject obj)
				{
						return PoolingManager.Spawn(obj.prefab, null, Vector3.zero, Quaternion.identity);
				}

				public static GameObject Spawn(this PoolingObject obj, Transform parent)
				{
						return PoolingManager.Spawn(obj.prefab, parent, Vector3.zero, Quaternion.identity);
				}

				public static GameObject Spawn(this PoolingObject obj, Vector3 position)
				{
						return PoolingManager.Spawn(obj.prefab, null, position, Quaternion.identity);
				}

				public static GameObject Spawn(this PoolingObject obj, Vector3 position, Quaternion rotation)
				{
						return PoolingManager.Spawn(obj.prefab, null, position, rotation);
				}

				public static GameObject Spawn(this PoolingObject obj, Transform parent, Vector3 position, Quaternion rotation)
				{
						return PoolingManager.Spawn(obj.prefab, parent, position, rotation);
				}

				/// <summary>
				/// The GameObject itself goes to PoolingManager as the prefab, with no parent and
				/// identity rotation.
				/// </summary>
				public static GameObject Spawn(this GameObject obj, Vector3 position)
				{
						return PoolingManager.Spawn(obj, null, position, Quaternion.identity);
				}

				public static void Recycle(this GameObject obj)
				{
						PoolingManager.Recycle(obj);
				}

				public static void ReleasePool(this PoolingObject obj)
				{
						// Passes the same prefab field that CreatePool(PoolingObject) used, so
						// both calls name one pool.
						PoolingManager.ReleasePool(obj.prefab);
				}
		}
}
