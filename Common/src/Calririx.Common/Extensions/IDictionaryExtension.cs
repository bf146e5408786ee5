using System.Collections.Generic;

namespace Calririx.Common.Extensions
{
    /// <summary>
    /// Rozšíření pro rozhraní pro generický slovník
    /// </summary>
    public static class IDictionaryExtension
    {
        /// <summary>
        /// Slouží pro přidání nového slovníku k danému slovníku
        /// </summary>
        /// <typeparam name="TKey">Typ klíče ve slovníku</typeparam>
        /// <typeparam name="TValue"> Typ hodnoty ve slovníku</typeparam>
        /// <param name="dict">Rozšiřovaný slovník</param>
        /// <param name="newDict">Slovník, jehož data budou přidány do rozšiřovaného slovníku</param>
        /// <exception cref="System.ArgumentException">Nastane a rozšiřovaný slovník obsahuje některý z klíčů ve slovníku, ke kterému se rozšiřuje</exception>
        public static void Append<TKey, TValue>(this IDictionary<TKey, TValue> dict, IDictionary<TKey, TValue> newDict)
        {
            // A null newDict throws here before any entry is added.
            foreach (var x in newDict)
            {
                // Add throws on a key already present in dict, and entries added before that key
                // stay in dict because nothing is rolled back.
                dict.Add(x);
            }
        }
    }
}
