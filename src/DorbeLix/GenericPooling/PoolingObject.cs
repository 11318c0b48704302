/*
 * Pairs a prefab with a pool size as serializable data; the parameterless constructor sets a null
 * prefab and a zero size.
 */
using System;
using UnityEngine;

namespace DorbeLix.GenericPooling
{
    [Serializable]
    public class PoolingObject
    {
        public GameObject prefab;
        public int poolSize;

        public PoolingObject()
        {
            prefab = null;
            poolSize = 0;
        }

        public PoolingObject(GameObject go, int size)
        {
            prefab = go;
            poolSize = size;
        }
    }
}
