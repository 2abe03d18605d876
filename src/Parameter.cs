/*
 * Carries a named value as both a string (cval) and a float (fval). In a default instance, pis is
 * EPPI_SPECIFIED, value 0.
 */
using UnityEngine;


public struct Parameter {
		public string    name;
		public string    cval;
		public float fval;
		public E_PARSER_PARAMETER_TYPE    type;
		public E_PARSER_PARAMETER_IS    pis;
}
