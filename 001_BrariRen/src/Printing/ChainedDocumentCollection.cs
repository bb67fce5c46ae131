/*
 * Wraps CollectionBase's inner list so it takes and returns IChainedDocument items, and callers
 * need no casts. Each member forwards to List, so ordering, index checks and the base class's
 * change hooks come from CollectionBase.
 */
using System;
using System.Collections;
using System.Drawing.Printing;

namespace BrariRen.Printing
{
    /// <summary>
    /// Strongly typed collection of IChainedDocument items.
    /// </summary>
    public class ChainedDocumentCollection : System.Collections.CollectionBase
    {
        public ChainedDocumentCollection()
        {
        }

        public IChainedDocument this[int index]
        {
            // Casts the stored object back; an index outside 0 to Count-1 throws from the inner
            // list.
            get { return ((IChainedDocument)(List[index])); }
            set { List[index] = value; }
        }

        public int Add(IChainedDocument chainedDocument)
        {
            // Returns the zero-based position of the new item, for example 0 for the first Add.
            return (List.Add(chainedDocument));
        }

        public bool Contains(IChainedDocument chainedDocument)
        {
            return (List.Contains(chainedDocument));
        }

        public void CopyTo(IChainedDocument[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public int IndexOf(IChainedDocument chainedDocument)
        {
            return (List.IndexOf(chainedDocument));
        }

        public void Insert(int index, IChainedDocument chainedDocument)
        {
            List.Insert(index, chainedDocument);
        }

        public void Remove(IChainedDocument chainedDocument)
        {
            List.Remove(chainedDocument);
        }
    }
}
