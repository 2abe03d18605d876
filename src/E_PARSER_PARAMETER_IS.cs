using UnityEngine;
using System.Runtime.CompilerServices;

public enum E_PARSER_PARAMETER_IS
{
    /// <summary>
    /// Parameter.pis uses this enum; EPPI_SPECIFIED is 0, so it is the value of an unset Parameter.
    /// </summary>
    EPPI_SPECIFIED,
    EPPI_DEFAULT,
    EPPI_OMITTED,
    EPPI_SYSTEM,
    NUMBER // written as a number
}
