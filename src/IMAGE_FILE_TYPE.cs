/*
 * Image formats in declared order; psd is value 0 and is the default.
 */
using UnityEngine;

public enum IMAGE_FILE_TYPE
{
	psd,
	tiff,
	jpg,
	tga,
	png,
	gif,
	bmp,
	iff,
	pict
}
