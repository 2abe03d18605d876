/*
 * Movie formats in declared order; mov is value 0 and is the default.
 */
using UnityEngine;

public enum MOVIE_FILE_TYPE
{
	mov,
	mpg,
	mpeg,
	mp4,
	avi,
	asf,
}
