/*
 * Stand-in, not the real library: the settings of an EPS layer as the two native stand-ins
 * SuThemeEps.mpx and SuLayerEps.mpx keep them. The handle that src/ passes is the layer's native
 * object, which the host stand-in (stubs/Mapping.cs) allocates zeroed, 256 bytes long.
 */
#ifndef EPS_LAYER_H
#define EPS_LAYER_H
#include <uchar.h>

/* The symbol-info field name is UTF-16 (src/ marshals it as LPWStr); longer names are cut. */
#define EPS_FIELD_NAME_UNITS 64

typedef struct
{
	int maxSymbolLevel;
	int minSymbolLevel;
	int drawSymbolMode;
	int useColorMode;
	int customColor; /* 0x00BBGGRR */
	int mapScale;
	char16_t symFieldName[EPS_FIELD_NAME_UNITS]; /* NUL-terminated */
} EpsLayer;

_Static_assert(sizeof(EpsLayer) <= 256, "the host stand-in allocates 256 bytes a layer");

/* Copies every setting from src to tag; src is left unchanged. */
void CloneUGLayerEpsParameter(const EpsLayer *src, EpsLayer *tag);

#endif
