/*
 * Pairs two integer indices under a string key so that either index can be looked up from the
 * other. Each side starts at -1, meaning unset. The keyed collection lets AddIndex1 and AddIndex2
 * fill the two sides separately, creating the entry on first use and updating it later.
 * GetCoupledIndex scans the entries in insertion order and returns the partner of the first pair
 * that holds the given index, or NoIndexValue when none does.
 */
using System.Collections.ObjectModel;

namespace VelnoRio.Lib2.Utilities {
    public class CoupledIndices {
        private string key = string.Empty;
        private int indx1 = -1;
        private int indx2 = -1;

        public CoupledIndices() { }
        public CoupledIndices(string key) {
            this.key = key;
        }
        public CoupledIndices(string key, int indx1, int indx2)
            : this(key) {
            this.indx1 = indx1;
            this.indx2 = indx2;
        }

        #region public
        public bool IsDefined {
            get {
                // Stays false until a key and both sides are set; an entry made by AddIndex1 alone
                // still has Index2 at -1.
                if (!string.IsNullOrEmpty(key) && indx1 != -1 && indx2 != -1) {
                    return true;
                }else {
                    return false;
                }
            }
        }
        public string Key {
            get { return key; }
            set { key = value; }
        }
        public int Index1 {
            get { return indx1; }
            set { indx1 = value; }
        }
        public int Index2 {
            get { return indx2; }
            set { indx2 = value; }
        }
        #endregion

    }

    public class CoupledIndicesCollection : KeyedCollection<string, CoupledIndices> {
        protected override string GetKeyForItem(CoupledIndices item) {
            return item.Key;
        }

        public int GetCoupledIndex(int indx) {
            foreach (CoupledIndices item in this.Items) {
                // Index1 is tested before Index2 and the first match wins: with pairs (3,7) then
                // (7,9), GetCoupledIndex(7) returns 3.
                if (item.Index1 == indx) {
                    return item.Index2;
                }
                else if (item.Index2 == indx) {
                    return item.Index1;
                }
            }
            return noIndexVal;
        }

        public void AddIndex1(string key, int indx1) {
            // Updating in place avoids the ArgumentException that KeyedCollection throws when Add
            // meets a key that is already present.
            if (this.Count > 0 && Contains(key)) {
                this[key].Index1 = indx1;
            }else {
                CoupledIndices c = new CoupledIndices(key);
                c.Index1 = indx1;
                this.Add(c);
            }
        }

        public void AddIndex2(string key, int indx2) {
            if (this.Count > 0 && Contains(key)) {
                this[key].Index2 = indx2;
            }else {
                CoupledIndices c = new CoupledIndices(key);
                c.Index2 = indx2;
                this.Add(c);
            }
        }

        private int noIndexVal = -1;

        public int NoIndexValue {
            get { return noIndexVal; }
            set { noIndexVal = value; }
        }


    }



}
