/*
 * Declares an empty internal non-generic Dictionary class with no members.
 */
using System.Collections.Generic;

namespace System.Collections.Generic
{
    internal class Dictionary
    {
    }
}
