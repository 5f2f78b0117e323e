/*
 * Stand-in for the native library SuLayerEps.mpx, written from what src/ calls; not the real one.
 * It reads and writes the settings of an EPS layer's native object (eps_layer.h).
 */
#include <stddef.h>
#include "eps_layer.h"

#define EPS_SETTING(Name, member) \
	int Get##Name(const EpsLayer *layer) { return layer->member; } \
	void Set##Name(EpsLayer *layer, int value) { layer->member = value; }

EPS_SETTING(MaxSymbolLevel, maxSymbolLevel)
EPS_SETTING(MinSymbolLevel, minSymbolLevel)
EPS_SETTING(DrawSymbolMode, drawSymbolMode)
EPS_SETTING(UseColorMode, useColorMode)
EPS_SETTING(CustomColor, customColor)
EPS_SETTING(MapScale, mapScale)

const char16_t *GetSymFieldName(const EpsLayer *layer)
{
	return layer->symFieldName;
}

void SetSymFieldName(EpsLayer *layer, const char16_t *name)
{
	int i = 0;
	for (; name != NULL && name[i] != 0 && i < EPS_FIELD_NAME_UNITS - 1; i++)
	{
		layer->symFieldName[i] = name[i];
	}
	layer->symFieldName[i] = 0;
}

void CloneUGLayerEpsParameter(const EpsLayer *src, EpsLayer *tag)
{
	*tag = *src;
}
