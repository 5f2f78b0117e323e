/*
 * Stand-in for the native library SuThemeEps.mpx, written from what src/ calls; not the real one.
 * SetupUGLayerEps puts a layer to this stand-in's initial EPS setting:
 *   max symbol level 10, min symbol level 1, draw symbol mode 1 (symbolised),
 *   colour mode 1 (by symbol), custom colour 0x0000FF (red), map scale 10000,
 *   symbol-info field name "SymbolInfo".
 */
#include <stdlib.h>
#include <string.h>
#include "eps_layer.h"

EpsLayer *CreatUGLayerEps(void)
{
	return calloc(1, sizeof(EpsLayer));
}

void SetupUGLayerEps(EpsLayer *layer)
{
	static const char16_t fieldName[] = u"SymbolInfo";
	layer->maxSymbolLevel = 10;
	layer->minSymbolLevel = 1;
	layer->drawSymbolMode = 1;
	layer->useColorMode = 1;
	layer->customColor = 0x0000FF;
	layer->mapScale = 10000;
	memcpy(layer->symFieldName, fieldName, sizeof fieldName);
}

void CloneUGLayerEpsParameter(const EpsLayer *src, EpsLayer *tag)
{
	*tag = *src;
}
