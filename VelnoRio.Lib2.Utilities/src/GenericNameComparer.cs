/*
 * Finds a name not yet used in a list by comparing it, without regard to case, against each
 * element's NameToCompare. A free name is returned as it is. Otherwise " (1)" is appended, and the
 * private overload swaps that suffix for " (2)", " (3)" and so on, so with "Doc" and "Doc (1)"
 * taken the result is "Doc (2)".
 */
using System;
using System.Collections.Generic;

namespace VelnoRio.Lib2.Utilities {
    public class GenericNameComparer<T, S>
        where T : IList<S>
        where S : INameComparer {

        private T list;

        public GenericNameComparer() { }
        public GenericNameComparer(T list) {
            this.list = list;
        }

        public void AddListToCompareTo(T list) {
            this.list = list;
        }

        public string GetName(string sourceName) {
            if (ExistName(sourceName)) {
                string subst = " (1)";
                return GetName(sourceName + subst, 2, subst);
            }
            else {
                return sourceName;
            }
        }

        private string GetName(string sourceName, int n, string torep) {
            if (ExistName(sourceName)) {
                string aus = " (" + n.ToString() + ")";
                return GetName(sourceName.Replace(torep, aus), n + 1, aus);
            }
            else {
                return sourceName;
            }
        }

        public bool ExistName(string name) {
            // A list must first be given through the constructor or AddListToCompareTo, since
            // foreach over a null list throws.
            foreach (S item in list) {
                if (string.Compare(name, item.NameToCompare, true) == 0) {
                    return true;
                }
            }
            return false;
        }

    }

}
