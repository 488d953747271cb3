/*
 * Turns a device error code into a readable message. The lookup table is filled on the first call,
 * a leading "0x" is dropped before lookup, and a match returns the description followed by the
 * code as given, in parentheses.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace wFormPowerTools
{
    public class errorsDictionary
    {

        private static Dictionary<string, string> errors;

        public static string GetErrorDescription(string code)
        {
            string originalCode = code;

            if (errors == null)
            {
                errors = new Dictionary<string, string>();
                errors.Add("89731811", "Zune is either not running or not connected to the device");
                errors.Add("89731812", "Unlock your phone and make sure it is paired with Zune");
                errors.Add("89731813", "Make sure your phone isn't pin locked");
                errors.Add("89740006", "Make sure your phone isn't pin locked");
            }

            if (code.StartsWith("0x"))
            {
                code = code.Substring(2);
            }

            if (errors.Keys.Contains(code))
            {
                return errors[code] + " (" + originalCode + ")";
            }
            // Unknown codes come back without their "0x", so "0x1234" returns "1234". code must
            // not be null, because StartsWith is called on it.
            return code;
        }

    }
}
