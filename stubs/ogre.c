/* Stand-in for the Ogre renderer (OgreMain.dll) under Linux: objects keep what their callers set
   and nothing is drawn. Layouts, in the caller's storage: a Root counts its frames at +0; a Camera
   holds its polygon mode at +0, its position at +4 and its orientation (w, x, y, z) at +16. */
#include "stub.h"
#include <string.h>

typedef struct { uint32_t frames; } root;
typedef struct { int polygonMode; float position[3], orientation[4]; } camera;

EXPORT int THISCALL RootRenderOneFrame(root *r) { r->frames++; return 1; }
EXPORT void THISCALL CameraSetPolygonMode(camera *c, int mode) { c->polygonMode = mode; }
EXPORT void THISCALL CameraSetPosition(camera *c, const float *position) { memcpy(c->position, position, sizeof c->position); }
EXPORT void THISCALL CameraSetOrientation(camera *c, const float *orientation) { memcpy(c->orientation, orientation, sizeof c->orientation); }
