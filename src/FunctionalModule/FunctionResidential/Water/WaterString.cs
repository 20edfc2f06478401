/*
 * Splits a delimited string into integers and drops any piece that does not parse. For "12,a,,7"
 * with ',' the result is [12, 7], and an input with no valid numbers gives an empty list.
 */
using System;
using System.Collections.Generic;

namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Water {
    public static class WaterString {
        public static List<int> SpiltIds(string ids, char tag) {
            var idStrs = ids.Split(tag);
            List<int> idInts = new List<int>();
            foreach (string idStr in idStrs) {
                try {
                    idInts.Add(int.Parse(idStr));
                } catch (Exception) {
                }
            }
            return idInts;
        }
    }
}
