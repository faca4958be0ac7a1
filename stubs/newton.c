/* Stand-in for the Newton physics engine (newton.dll) under Linux: worlds with bodies, shapes,
   matrices, velocities, user data and material groups. NewtonUpdate calls each body's force
   callback, integrates the force it was given into velocity and position, and reports the pairs of
   bodies whose boxes overlap to their groups' collision callbacks. No rotation, friction or
   response: bodies pass through each other. */
#include "stub.h"
#include <stdlib.h>
#include <string.h>

#define GROUPS 16
typedef struct collision { int refs; float half[3]; } collision;
typedef struct body body;
typedef void (*force_cb)(body *, float, int);
typedef struct world world;
struct body { world *w; collision *shape; float matrix[16], velocity[3], omega[3], force[3], mass; void *user; int group; force_cb force_callback; body *next; };
typedef int (*aabb_cb)(void *material, body *, body *, int);
typedef struct { body *body0, *body1; } joint;
typedef void (*contact_cb)(joint *, float, int);
typedef struct { void *user; aabb_cb aabb; contact_cb contacts; } pair;
struct world {
    body *bodies; void *user; int groups, threads, architecture, singleIsland, solver, friction;
    float minimum[3], maximum[3];
    char collidable[GROUPS][GROUPS]; pair pairs[GROUPS][GROUPS];
};

EXPORT world *NewtonCreate(void)
{
    world *w = calloc(1, sizeof *w);
    w->groups = 1; /* group 0 is the default one */
    memset(w->collidable, 1, sizeof w->collidable);
    return w;
}

static void release(collision *c) { if (c && --c->refs == 0) free(c); }

EXPORT void NewtonDestroyBody(world *w, body *b)
{
    for (body **p = &w->bodies; *p; p = &(*p)->next)
        if (*p == b) { *p = b->next; break; }
    release(b->shape);
    free(b);
}

EXPORT void NewtonDestroy(world *w)
{
    while (w->bodies) NewtonDestroyBody(w, w->bodies);
    free(w);
}

EXPORT void NewtonSetThreadsCount(world *w, int n) { w->threads = n; }
EXPORT void NewtonSetPlatformArchitecture(world *w, int mode) { w->architecture = mode; }
EXPORT void NewtonSetMultiThreadSolverOnSingleIsland(world *w, int mode) { w->singleIsland = mode; }
EXPORT void NewtonSetSolverModel(world *w, int model) { w->solver = model; }
EXPORT void NewtonSetFrictionModel(world *w, int model) { w->friction = model; }
EXPORT void NewtonSetWorldSize(world *w, const float *minimum, const float *maximum)
{
    memcpy(w->minimum, minimum, sizeof w->minimum);
    memcpy(w->maximum, maximum, sizeof w->maximum);
}
EXPORT void NewtonWorldSetUserData(world *w, void *user) { w->user = user; }
EXPORT void *NewtonWorldGetUserData(world *w) { return w->user; }

EXPORT int NewtonMaterialCreateGroupID(world *w) { return w->groups < GROUPS ? w->groups++ : 0; }
EXPORT void NewtonMaterialSetDefaultCollidable(world *w, int id0, int id1, int state)
{
    w->collidable[id0][id1] = w->collidable[id1][id0] = state != 0;
}
EXPORT void NewtonMaterialSetCollisionCallback(world *w, int id0, int id1, void *user, aabb_cb aabb, contact_cb contacts)
{
    pair p = { user, aabb, contacts };
    w->pairs[id0][id1] = p;
}

static collision *shape(float x, float y, float z)
{
    collision *c = calloc(1, sizeof *c);
    c->refs = 1;
    c->half[0] = x / 2; c->half[1] = y / 2; c->half[2] = z / 2;
    return c;
}
/* A box's sizes are full edge lengths; a sphere's are radii. */
EXPORT collision *NewtonCreateBox(world *w, float x, float y, float z, int id, const float *offset)
{
    (void)w; (void)id; (void)offset;
    return shape(x, y, z);
}
EXPORT collision *NewtonCreateSphere(world *w, float rx, float ry, float rz, int id, const float *offset)
{
    (void)w; (void)id; (void)offset;
    return shape(2 * rx, 2 * ry, 2 * rz);
}
EXPORT void NewtonReleaseCollision(world *w, collision *c) { (void)w; release(c); }

EXPORT body *NewtonCreateBody(world *w, collision *c, const float *matrix)
{
    body *b = calloc(1, sizeof *b);
    b->w = w;
    b->shape = c;
    c->refs++;
    memcpy(b->matrix, matrix, sizeof b->matrix);
    b->next = w->bodies;
    w->bodies = b;
    return b;
}
EXPORT world *NewtonBodyGetWorld(body *b) { return b->w; }
EXPORT void NewtonBodySetMassMatrix(body *b, float mass, float ixx, float iyy, float izz) { (void)ixx; (void)iyy; (void)izz; b->mass = mass; }
EXPORT void NewtonBodySetUserData(body *b, void *user) { b->user = user; }
EXPORT void *NewtonBodyGetUserData(body *b) { return b->user; }
EXPORT void NewtonBodySetMaterialGroupID(body *b, int id) { b->group = id; }
EXPORT int NewtonBodyGetMaterialGroupID(body *b) { return b->group; }
EXPORT void NewtonBodySetForceAndTorqueCallback(body *b, force_cb callback) { b->force_callback = callback; }
EXPORT void NewtonBodyGetMatrix(body *b, float *matrix) { memcpy(matrix, b->matrix, sizeof b->matrix); }
EXPORT void NewtonBodyAddForce(body *b, const float *force)
{
    for (int i = 0; i < 3; i++) b->force[i] += force[i];
}
EXPORT body *NewtonJointGetBody0(joint *j) { return j->body0; }
EXPORT body *NewtonJointGetBody1(joint *j) { return j->body1; }

static int overlap(body *a, body *b)
{
    for (int i = 0; i < 3; i++) {
        float d = a->matrix[12 + i] - b->matrix[12 + i];
        if (d < 0) d = -d;
        if (d > a->shape->half[i] + b->shape->half[i]) return 0;
    }
    return 1;
}

/* One step of dt seconds: forces into velocities into positions for the bodies with mass, then the
   collision callbacks of the overlapping pairs, looked up by their ordered group pair. */
EXPORT void NewtonUpdate(world *w, float dt)
{
    for (body *b = w->bodies; b; b = b->next) {
        if (b->mass <= 0) continue;
        memset(b->force, 0, sizeof b->force);
        if (b->force_callback) b->force_callback(b, dt, 0);
        for (int i = 0; i < 3; i++) {
            b->velocity[i] += b->force[i] / b->mass * dt;
            b->matrix[12 + i] += b->velocity[i] * dt;
        }
    }
    for (body *a = w->bodies; a; a = a->next)
        for (body *b = a->next; b; b = b->next) {
            pair *p = &w->pairs[a->group][b->group];
            if (!w->collidable[a->group][b->group] || !overlap(a, b)) continue;
            if (p->aabb && !p->aabb(NULL, a, b, 0)) continue;
            joint j = { a, b };
            if (p->contacts) p->contacts(&j, dt, 0);
        }
}
