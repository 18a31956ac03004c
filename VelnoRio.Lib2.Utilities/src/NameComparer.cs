/*
 * Generates a free name by appending " (1)", then " (2)" and so on, until a predicate supplied by
 * the caller reports the candidate as unused. The three public entry points differ only in what
 * they pass to the predicate: nothing extra, an ICollection or an Array. That value is handed on
 * unchanged, so the predicate alone decides how names are matched. Each public method tests the
 * plain name first and passes the first suffixed candidate to its private counterpart, which
 * recurses once per taken name.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace VelnoRio.Lib2.Utilities {
    public class NameComparer {

        #region string
        public static string GetName(string sourceName, ExistNameDelegate existname) {
            if (existname.Invoke(sourceName)) {
                string subst = " (1)";
                return GetName(sourceName + subst, 2, subst, existname);
            }
            return sourceName;
        }

        private static string GetName(string sourceName, int n, string torep, ExistNameDelegate existname) {
            if (existname.Invoke(sourceName)) {
                // Replace swaps the previous suffix for the next one, so "Doc (1)" becomes "Doc
                // (2)"; recursion depth grows with the number of taken names.
                string aus = " (" + n.ToString() + ")";
                return GetName(sourceName.Replace(torep, aus), n + 1, aus, existname);
            }
            return sourceName;
        }
        #endregion
        #region list
        public static string GetName(string sourceName, ICollection list, ExistNameListDelegate existname) {
            if (existname.Invoke(sourceName,list)) {
                string subst = " (1)";
                return GetName(sourceName + subst, 2, subst, list, existname);
            }
            return sourceName;
        }

        private static string GetName(string sourceName, int n, string torep, ICollection list, ExistNameListDelegate existname) {
            if (existname.Invoke(sourceName,list)) {
                string aus = " (" + n.ToString() + ")";
                return GetName(sourceName.Replace(torep, aus), n + 1, aus, list, existname);
            }
            return sourceName;
        }
        #endregion
        #region array
        /// <summary>
        /// The array goes to the same list delegate type used for ICollection; the lookup otherwise
        /// matches the list version.
        /// </summary>
        public static string GetName(string sourceName, Array ar, ExistNameListDelegate existname) {
            if (existname.Invoke(sourceName, ar)) {
                string subst = " (1)";
                return GetName(sourceName + subst, 2, subst, ar, existname);
            }
            return sourceName;
        }

        private static string GetName(string sourceName, int n, string torep, Array ar, ExistNameListDelegate existname) {
            if (existname.Invoke(sourceName, ar)) {
                string aus = " (" + n.ToString() + ")";
                return GetName(sourceName.Replace(torep, aus), n + 1, aus, ar, existname);
            }
            return sourceName;
        }

        #endregion
    }       

}
