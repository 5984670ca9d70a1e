/*
 * Exception subclass adding no members; only its parameterless constructor exists.
 */
using System;

namespace SelsaRen.Restore.Classes
{
    internal class DatabaseNotFoundException : Exception
    {
    }
}
