/*
 * Generic list wrapper. Item returns the sole element only when Items holds exactly one, and
 * default(T) when Items is null, empty or longer.
 */
using System;
using System.Collections.Generic;

namespace NetWork.Infrastructure
{
    [Serializable]
    public class Response<T>
    {
        public List<T> Items;

        public T Item {
            get {
                if ( Items != null && Items.Count == 1 )
                    return Items[ 0 ];

                return default( T );
            }
        }
    }
}
