using System;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// Erweiterungen für Aufzählungen, die das RDL-Modell, der Layouter und der Renderer nutzen.
    /// </summary>
    public static class EnumerableEx
    {
        /// <summary>
        /// Führt die Aktion für jedes Element der Reihe nach aus.
        /// </summary>
        public static void ForAll<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Führt die Aktion für jedes Element der Reihe nach aus.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Teilt die Folge in aufeinanderfolgende Stücke zu höchstens <paramref name="size"/> Elementen,
        /// z. B. für MeasureCharacterRanges, das nur 32 Bereiche je Aufruf misst.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Partition<T>(this IEnumerable<T> source, int size)
        {
            if (size <= 0)
            {
                throw new ArgumentOutOfRangeException("size");
            }
            List<T> chunk = new List<T>(size);
            foreach (T item in source)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    yield return chunk;
                    chunk = new List<T>(size);
                }
            }
            if (chunk.Count > 0)
            {
                yield return chunk;
            }
        }

        /// <summary>
        /// Zerlegt die Folge in Token: <paramref name="folder"/> erhält jedes Element und das laufende Token und
        /// gibt es erweitert zurück oder ein neues; ein neues Token schließt das vorige ab.
        /// </summary>
        public static IEnumerable<TToken> Tokenize<TSource, TToken>(this IEnumerable<TSource> source, Func<TSource, TToken, TToken> folder)
            where TToken : class
        {
            TToken current = null;
            foreach (TSource item in source)
            {
                TToken next = folder(item, current);
                if (current != null && !ReferenceEquals(next, current))
                {
                    yield return current;
                }
                current = next;
            }
            if (current != null)
            {
                yield return current;
            }
        }
    }
}
