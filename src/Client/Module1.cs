/*
 * Static helpers for the client: GCHandle-backed root slots, growth bookkeeping for counted
 * containers, vector and quaternion math, a seeded random generator, Newton physics callbacks and
 * teardown for ball, box, unit and shot objects, hash-array iterator access, and the program entry
 * point. The root helpers keep a GCHandle's integer value in the first four bytes of a native
 * struct, so Construct must run before any Set or Value call, and Destruct must run last. Many
 * helpers read fields by byte offset. The global windowregionwalkover supplies the physics world
 * at byte 128 and the visual manager handle at byte 152. Each physics force callback passes a
 * force vector stored inside its object to NewtonBodyAddForce, and CUZBoxUpdateForce writes the
 * box's vector that its callback later applies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using WalkoverMan;
using static Module1;

namespace Client
{
    internal unsafe partial class Module1
    {
        /// <summary>
        /// Allocates a GCHandle with no target and stores its integer value in the first four bytes
        /// of root. MainMenuRootSet, MainMenuRootValue, MainMenuRootMember and MainMenuRootDestruct
        /// all read that slot, so this must run first. Returns root so calls can be chained.
        /// </summary>
        internal static MainMenuRoot* MainMenuRootConstruct(MainMenuRoot* root)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)root = handle.ToInt32();
            return root;
        }

        /// <summary>
        /// Frees the handle stored by MainMenuRootConstruct and writes 0 to the slot, so the root
        /// must be constructed again before any other call uses it.
        /// </summary>
        internal static void MainMenuRootDestruct(MainMenuRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            handle.Free();
            *(int*)root = 0;
        }

        /// <summary>
        /// The handle keeps the window alive until MainMenuRootDestruct frees it.
        /// </summary>
        internal static MainMenuRoot* MainMenuRootSet(MainMenuRoot* root, WindowMainMenu window)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            // Setting Target again replaces the previous window, which the handle then no longer
            // keeps alive.
            handle.Target = window;
            return root;
        }

        /// <summary>
        /// Returns null until MainMenuRootSet has set a target.
        /// </summary>
        internal static WindowMainMenu MainMenuRootValue(MainMenuRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            return (WindowMainMenu)handle.Target;
        }

        /// <summary>
        /// Same lookup and result as MainMenuRootValue.
        /// </summary>
        internal static WindowMainMenu MainMenuRootMember(MainMenuRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            return (WindowMainMenu)handle.Target;
        }

        /// <summary>
        /// The WindowsLogo, Logo, LevelNumber, Menu, TitleLogo, StartLogo, SystemLogo and
        /// LevelListMenu roots below repeat the main menu root's construct and destruct pair: an
        /// untargeted GCHandle is kept in the first four bytes, then freed and zeroed on destruct.
        /// </summary>
        internal static WindowsLogoRoot* WindowsLogoRootConstruct(WindowsLogoRoot* root)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)root = handle.ToInt32();
            return root;
        }

        internal static void WindowsLogoRootDestruct(WindowsLogoRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            handle.Free();
            *(int*)root = 0;
        }

        internal static LogoRoot* LogoRootConstruct(LogoRoot* root)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)root = handle.ToInt32();
            return root;
        }

        internal static void LogoRootDestruct(LogoRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            handle.Free();
            *(int*)root = 0;
        }

        internal static LevelNumberRoot* LevelNumberRootConstruct(LevelNumberRoot* root)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)root = handle.ToInt32();
            return root;
        }

        internal static void LevelNumberRootDestruct(LevelNumberRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            handle.Free();
            *(int*)root = 0;
        }

        internal static MenuRoot* MenuRootConstruct(MenuRoot* root)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)root = handle.ToInt32();
            return root;
        }

        internal static void MenuRootDestruct(MenuRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            handle.Free();
            *(int*)root = 0;
        }

        internal static TitleLogoRoot* TitleLogoRootConstruct(TitleLogoRoot* root)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)root = handle.ToInt32();
            return root;
        }

        internal static void TitleLogoRootDestruct(TitleLogoRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            handle.Free();
            *(int*)root = 0;
        }

        internal static StartLogoRoot* StartLogoRootConstruct(StartLogoRoot* root)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)root = handle.ToInt32();
            return root;
        }

        internal static void StartLogoRootDestruct(StartLogoRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            handle.Free();
            *(int*)root = 0;
        }

        internal static SystemLogoRoot* SystemLogoRootConstruct(SystemLogoRoot* root)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)root = handle.ToInt32();
            return root;
        }

        internal static void SystemLogoRootDestruct(SystemLogoRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            handle.Free();
            *(int*)root = 0;
        }

        internal static LevelListMenuRoot* LevelListMenuRootConstruct(LevelListMenuRoot* root)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)root = handle.ToInt32();
            return root;
        }

        internal static void LevelListMenuRootDestruct(LevelListMenuRoot* root)
        {
            GCHandle handle = (GCHandle)new IntPtr(*(int*)root);
            handle.Free();
            *(int*)root = 0;
        }

        /// <summary>
        /// True only when both the key value and the keycount entry for code are zero. code is used
        /// directly as an index into both arrays.
        /// </summary>
        internal static bool KeyStaysUp(MInput* input, uint code)
        {
            return input->key[code] == 0 && input->keycount[code] == 0;
        }

        /// <summary>
        /// Updates the message's capacity bookkeeping before an insert. sizex is read again after
        /// each Resize, so later checks use whatever size Resize left. Example with sizex 4 and
        /// count 4: it resizes to 8, resets last to 0 and makes count 5. Half is then 4, and
        /// because 5 is not below 4, last stays 0.
        /// </summary>
        internal static void MessageNoteInsert(Message* message)
        {
            var size = (uint)message->sizex;
            if ((uint)message->count >= size)
            {
                // Doubling a size of 0 still gives 0.
                Resize(message, size << 1);
                message->last = 0;
            }
            ++message->count;

            var half = (uint)message->sizex >> 1;
            if (half > 0)
            {
                // last counts inserts made while count is below half the size. When last equals
                // syncx, the storage is resized to half and the counter restarts at 0.
                if (message->last == message->syncx)
                {
                    Resize(message, half);
                    message->last = 0;
                }
                if ((uint)message->count < (uint)message->sizex >> 1)
                    ++message->last;
            }
        }

        /// <summary>
        /// These two wrap the C runtime's 64-bit time functions. localtime_s passes back the
        /// runtime's error code, which is 0 on success.
        /// </summary>
        internal static long time(long* _Time)
        {
            return _time64(_Time);
        }

        internal static int localtime_s(tm* _Tm, long* _Time)
        {
            return _localtime64_s(_Tm, _Time);
        }

        /// <summary>
        /// Builds the rotation entries from the scalar and vector[1..3], filling matrix[1] through
        /// matrix[9]. Each off-diagonal entry is a sum or difference of doubled component products.
        /// Diagonal example: for vector (0,0,1) and scalar 0, matrix[1] = 1 − (2+0) = −1, matrix[5]
        /// = −1 and matrix[9] = 1.
        /// </summary>
        internal static void MQuaternionToRotationMatrix(MQuaternion* quat, MMatrix* m)
        {
            float _t;
            float _s;
            float _r;
            float _xq;
            float _yq;
            float _xs;
            float _ys;
            float _zs;
            float _yr;
            float _zr;
            float _wq;
            // Each component is doubled once here, so every product below already carries the
            // factor 2.
            var _zq = quat->vector[1] * 2f;
            _yq = quat->vector[2] * 2f;
            _xq = quat->vector[3] * 2f;
            _s = _zq * quat->scalar;
            _r = _yq * quat->scalar;
            _t = _xq * quat->scalar;
            _xs = _zq * quat->vector[1];
            _ys = _yq * quat->vector[1];
            _zs = _xq * quat->vector[1];
            _yr = _yq * quat->vector[2];
            _zr = _xq * quat->vector[2];
            _wq = _xq * quat->vector[3];
            m->matrix[1] = 1f - (_wq + _yr);
            m->matrix[2] = _ys - _t;
            m->matrix[3] = _zs + _r;
            m->matrix[4] = _ys + _t;
            m->matrix[5] = 1f - (_wq + _xs);
            m->matrix[6] = _zr - _s;
            m->matrix[7] = _zs - _r;
            m->matrix[8] = _zr + _s;
            m->matrix[9] = 1f - (_yr + _xs);
        }

        internal static bool btu(CUZBall* ball, float ap)
        {
            return false;
        }

        internal static void PhysicsApplyForceAndTorque_ZBall(NewtonBody* body, float timestep, int threadIndex)
        {
            // The body's user data holds the owning ball, and the force vector at byte 104 of the
            // ball is added on every force callback.
            var ball = (CUZBall*)NewtonBodyGetUserData(body);
            NewtonBodyAddForce(body, (float*)((byte*)ball + 104));
        }

        internal static void CUZBallDestroyBody(CUZBall* ball)
        {
            // The Newton world comes from byte 128 of windowregionwalkover, and the ball's body
            // from byte 120.
            NewtonDestroyBody((NewtonWorld*)*(int*)((byte*)windowregionwalkover + 128), (NewtonBody*)*(int*)((byte*)ball + 120));
        }

        internal static void CUZBallReleaseVisuals(CUZBall* ball)
        {
            // Releases both of the ball's visuals, at bytes 144 and 136, through the visual
            // manager handle at byte 152 of windowregionwalkover.
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)ball + 144));
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)ball + 136));
        }

        /// <summary>
        /// Same grow-and-shrink bookkeeping as MessageNoteInsert, using cap, size and growStep in
        /// place of sizex, count and syncx.
        /// </summary>
        internal static void TreeNoteInsert(Tree* tree)
        {
            var cap = (uint)tree->cap;
            if ((uint)tree->size >= cap)
            {
                Resize(tree, cap << 1);
                tree->last = 0;
            }
            ++tree->size;

            var half = (uint)tree->cap >> 1;
            if (half > 0)
            {
                if (tree->last == tree->growStep)
                {
                    Resize(tree, half);
                    tree->last = 0;
                }
                if ((uint)tree->size < (uint)tree->cap >> 1)
                    ++tree->last;
            }
        }

        /// <summary>
        /// Copies the three pointed-to floats into x, y and z, and returns vector for chaining.
        /// </summary>
        internal static Vector3* ConstructVector3(Vector3* vector, float* v0, float* v1, float* v2)
        {
            vector->x = *v0;
            vector->y = *v1;
            vector->z = *v2;
            return vector;
        }

        /// <summary>
        /// Same bookkeeping as MessageNoteInsert, using capacity, count and syncunit.
        /// </summary>
        internal static void BitArrayNoteInsert(BitArray* array)
        {
            var capacity = (uint)array->capacity;
            if ((uint)array->count >= capacity)
            {
                Resize(array, capacity << 1);
                array->last = 0;
            }
            ++array->count;

            var half = (uint)array->capacity >> 1;
            if (half > 0)
            {
                if (array->last == array->syncunit)
                {
                    Resize(array, half);
                    array->last = 0;
                }
                if ((uint)array->count < (uint)array->capacity >> 1)
                    ++array->last;
            }
        }

        internal static void CUZBoxUpdateForce(CUZBox* box)
        {
            // A position component at or beyond ±100 sets the byte at offset 12 to 1. So does NaN,
            // because NaN fails both comparisons.
            if (!(-100.0 < *((float*)box + 5) && *((float*)box + 5) < 100.0)
                || !(-100.0 < *((float*)box + 6) && *((float*)box + 6) < 100.0)
                || !(-100.0 < *((float*)box + 7) && *((float*)box + 7) < 100.0))
            {
                *((sbyte*)box + 12) = 1;
            }
            *((float*)box + 17) = 0f;
            *((float*)box + 18) = 0f;
            *((float*)box + 19) = -9.8173f;
        }

        internal static bool buy(CUZBox* box, float ap)
        {
            return false;
        }

        internal static void PhysicsApplyForceAndTorque_ZBox(NewtonBody* body, float timestep, int threadIndex)
        {
            var box = (CUZBox*)NewtonBodyGetUserData(body);
            // Adds the vector at byte 68 that CUZBoxUpdateForce last wrote.
            NewtonBodyAddForce(body, (float*)((byte*)box + 68));
        }

        internal static void CUZBoxDestroyBody(CUZBox* box)
        {
            // The box's body pointer is at byte 84; the world comes from the same global slot used
            // for balls and units.
            NewtonDestroyBody((NewtonWorld*)*(int*)((byte*)windowregionwalkover + 128), (NewtonBody*)*(int*)((byte*)box + 84));
        }

        internal static void CUZBoxReleaseVisual(CUZBox* box)
        {
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)box + 96));
        }

        internal static void CUZBoxPlaceVisual(CUZBox* box)
        {
            // The position comes from the same floats 5..7 checked in CUZBoxUpdateForce. The angle
            // at byte 80 is turned back a quarter turn (pi/2 as a float) before it is handed to the
            // visual.
            VisManagerPlaceObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)box + 96),
                *(float*)((byte*)box + 20), *(float*)((byte*)box + 24), *(float*)((byte*)box + 28),
                0f, 0f, (float)(*(float*)((byte*)box + 80) - 1.5707963705062866));
        }

        /// <summary>
        /// Adds in place, component by component. If vector and other are the same pointer, the
        /// vector is doubled.
        /// </summary>
        internal static Vector3* AddVector3(Vector3* vector, Vector3* other)
        {
            vector->x += other->x;
            vector->y += other->y;
            vector->z += other->z;
            return vector;
        }

        /// <summary>
        /// Same bookkeeping as MessageNoteInsert, using capacity, count and syncunit.
        /// </summary>
        internal static void ObjectBucketNoteInsert(ObjectBucket* bucket)
        {
            var capacity = (uint)bucket->capacity;
            if ((uint)bucket->count >= capacity)
            {
                Resize(bucket, capacity << 1);
                bucket->last = 0;
            }
            ++bucket->count;

            var half = (uint)bucket->capacity >> 1;
            if (half > 0)
            {
                if (bucket->last == bucket->syncunit)
                {
                    Resize(bucket, half);
                    bucket->last = 0;
                }
                if ((uint)bucket->count < (uint)bucket->capacity >> 1)
                    ++bucket->last;
            }
        }

        internal static void DestroyNode(ObjectArray.MHashNode* node)
        {
        }

        internal static ObjectArray.MHashNode* ConstructNode(ObjectArray.MHashNode* node)
        {
            return node;
        }

        /// <summary>
        /// Multiplies the seed by 16807 modulo 2147483647 in 64-bit arithmetic, so the product
        /// cannot overflow. The low 16 bits are then scaled by 1/65536 (1.52587890625E-05) into the
        /// range from valuemin to just under valuemax. Example: seed 1 becomes 16807, and
        /// 16807/65536 ≈ 0.2565, so a range of 0..10 gives about 2.565. A seed of 0 stays 0 and
        /// always yields valuemin.
        /// </summary>
        internal static float NextRandomFloat(MRand* random, float valuemin, float valuemax)
        {
            var seed = (uint)(*(uint*)random * 16807UL % 2147483647UL);
            *(uint*)random = seed;
            return (float)((float)((valuemax - valuemin) * (double)(seed & 65535U) * 1.52587890625E-05) + (double)valuemin);
        }

        /// <summary>
        /// Same step with a lower bound of 0, so the result runs from 0 to just under valuemax.
        /// </summary>
        internal static float NextRandomFloat(MRand* random, float valuemax)
        {
            var seed = (uint)(*(uint*)random * 16807UL % 2147483647UL);
            *(uint*)random = seed;
            return (float)((double)(seed & 65535U) * valuemax * 1.52587890625E-05);
        }

        internal static Vector3* AssignVector3(Vector3* vector, Vector3* other)
        {
            vector->x = other->x;
            vector->y = other->y;
            vector->z = other->z;
            return vector;
        }

        internal static void bvx(CUZShot* shot)
        {
        }

        internal static void bvy(CUZShot* shot)
        {
        }

        internal static void bvz(CUZShot* shot)
        {
        }

        internal static void bwa(CUZShot* shot)
        {
        }

        /// <summary>
        /// The shot's visual id is at byte 112.
        /// </summary>
        internal static void CUZShotReleaseVisual(CUZShot* shot)
        {
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)shot + 112));
        }

        internal static void CUZShotPlaceVisual(CUZShot* shot)
        {
            // Places the shot at its position floats at bytes 20, 24 and 28, with all three angles
            // zero.
            VisManagerPlaceObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)shot + 112),
                *(float*)((byte*)shot + 20), *(float*)((byte*)shot + 24), *(float*)((byte*)shot + 28),
                0f, 0f, 0f);
        }

        /// <summary>
        /// Writes the three command counts in this fixed order, which sets their order in the
        /// buffer.
        /// </summary>
        internal static void SerializeModel2(Model2* model, MSerializeBuffer* buffer)
        {
            SerializeInt(buffer, model->iCmdCnt);
            SerializeInt(buffer, model->iCmdCnt2);
            SerializeInt(buffer, model->iCmdCnt3);
        }

        /// <summary>
        /// Keeps the nearest hit in the globals rayhit and rayhitmindist. A closer hit whose body
        /// has user data becomes rayhit. A closer hit without user data clears rayhit but still
        /// lowers the distance, so farther objects behind it are not recorded. Returns the current
        /// nearest parameter. rayhitmindist must be reset before each cast, or a stale small value
        /// rejects every hit. Example: with the minimum at 1.0, a hit at 0.4 sets rayhit and
        /// returns 0.4. A later hit at 0.7 leaves rayhit as it was and returns 0.4.
        /// </summary>
        internal static float NRayCallbackQueryRay(NewtonBody* body, float* hitNormal, int collisionID, void* userData, float intersetParam)
        {
            if (intersetParam < rayhitmindist)
            {
                var p = NewtonBodyGetUserData(body);
                if (p != null)
                {
                    rayhit = (CUZObject*)p;
                    rayhitmindist = intersetParam;
                    return intersetParam;
                }
                rayhit = null;
                rayhitmindist = intersetParam;
            }
            return rayhitmindist;
        }

        /// <summary>
        /// Clamps only x and y into the box bb0..bb1 and leaves z as is. bb0 must hold the lower
        /// value on each axis, because a point below bb0 is set to bb0 without checking bb1.
        /// Example: point (5,−2) with bb0 (0,0) and bb1 (4,4) becomes (4,0).
        /// </summary>
        internal static void ClipPointToRectangle(Vector3* point, Vector3* bb0, Vector3* bb1)
        {
            if (point->x < bb0->x)
            {
                point->x = bb0->x;
            }
            else if (point->x > bb1->x)
            {
                point->x = bb1->x;
            }

            if (point->y < bb0->y)
            {
                point->y = bb0->y;
            }
            else if (point->y > bb1->y)
            {
                point->y = bb1->y;
            }
        }

        internal static void PhysicsApplyForceAndTorque_ZUnit(NewtonBody* body, float timestep, int threadIndex)
        {
            var unit = (CUZUnit*)NewtonBodyGetUserData(body);
            // Like the ball, a unit keeps its force vector at byte 104.
            NewtonBodyAddForce(body, (float*)((byte*)unit + 104));
        }

        internal static void CUZUnitDestroyBody(CUZUnit* unit)
        {
            // The unit's body pointer is at byte 128.
            NewtonDestroyBody((NewtonWorld*)*(int*)((byte*)windowregionwalkover + 128), (NewtonBody*)*(int*)((byte*)unit + 128));
        }

        internal static void CUZUnitReleaseVisuals(CUZUnit* unit)
        {
            // The visuals at bytes 280 and 264 are released unconditionally; the one at byte 272
            // is released only when its id is nonzero.
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)unit + 280));
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)unit + 264));
            var viz3 = (ulong)*(long*)((byte*)unit + 272);
            if (viz3 != 0)
                VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), viz3);
        }

        /// <summary>
        /// Scales by the reciprocal of the length. The squares are summed as doubles before a float
        /// square root. A zero vector gives an infinite factor and NaN components.
        /// </summary>
        internal static Vector3* NormalizeVector3(Vector3* vector)
        {
            double y = vector->y;
            double x = vector->x;
            double z = vector->z;
            var length = (float)(1.0 / (float)Math.Sqrt((float)(x * x + y * y + z * z)));
            vector->x *= length;
            vector->y = length * vector->y;
            vector->z *= length;
            return vector;
        }

        internal static float Vector3SquaredLength(Vector3* vector)
        {
            var z = vector->z;
            double x = vector->x;
            var y = vector->y;
            return (float)(x * (double)x + y * (double)y + z * (double)z);
        }

        internal static float Vector3Length(Vector3* vector)
        {
            var z = vector->z;
            double x = vector->x;
            var y = vector->y;
            return (float)Math.Sqrt((float)(x * (double)x + y * (double)y + z * (double)z));
        }

        /// <summary>
        /// Ignores z and gives the squared length of the projection on the xy plane.
        /// </summary>
        internal static float Vector3SquaredLengthXY(Vector3* vector)
        {
            var y = vector->y;
            var x = (double)vector->x;
            return (float)(x * x + y * (double)y);
        }

        /// <summary>
        /// Rotates about z by r radians, counterclockwise for positive r. The new y is computed
        /// first because x is then overwritten. Example: (1,0) with r = π/2 becomes about (0,1).
        /// </summary>
        internal static void RotateVector3XY(Vector3* vector, float r)
        {
            var c = (float)Math.Cos(r);
            var s = (float)Math.Sin(r);
            var y = (float)(vector->y * (double)c + vector->x * (double)s);
            vector->x = (float)(vector->x * (double)c - vector->y * (double)s);
            vector->y = y;
        }

        internal static Vector2* ScaleVector2(Vector2* vector, float factor)
        {
            vector->x = factor * vector->x;
            vector->y = vector->y * factor;
            return vector;
        }

        /// <summary>
        /// As with NormalizeVector3, a zero-length input yields NaN.
        /// </summary>
        internal static Vector2* NormalizeVector2(Vector2* vector)
        {
            double y = vector->y;
            var x = (double)vector->x;
            var length = (float)(1.0 / (float)Math.Sqrt((float)(x * x + y * y)));
            vector->x *= length;
            vector->y = length * vector->y;
            return vector;
        }

        /// <summary>
        /// The same rotation as RotateVector3XY, for a 2D vector.
        /// </summary>
        internal static void RotateVector2(Vector2* vector, float r)
        {
            var c = (float)Math.Cos(r);
            var s = (float)Math.Sin(r);
            var y = (float)(vector->y * (double)c + vector->x * (double)s);
            vector->x = (float)(vector->x * (double)c - vector->y * (double)s);
            vector->y = y;
        }

        internal static void IncrementObjectArrayIterator(ObjectArray* array, ObjectArray.Iterator* iterator)
        {
            IteratorNext(array, iterator);
        }

        /// <summary>
        /// If the iterator's bucket or slot index is out of range, it is advanced with IteratorNext
        /// and checked once more. Failing again returns the end slot at byte 20 of the array.
        /// </summary>
        internal static CUZObject** ObjectArrayIteratorValue(ObjectArray* array, ObjectArray.Iterator* iterator)
        {
            var bucketIndex = *(uint*)iterator;
            if (bucketIndex < *(uint*)((byte*)array + 8))
            {
                // Buckets are 24 bytes each, starting at the pointer at byte 4 of the array, and
                // the bucket count is at byte 8. Each entry is 8 bytes, and the object pointer is
                // its second word.
                var bucket = (ObjectBucket*)((byte*)*(int*)((byte*)array + 4) + bucketIndex * 24);
                var entryIndex = *(uint*)((byte*)iterator + 4);
                if (entryIndex < *(uint*)((byte*)bucket + 8))
                    return (CUZObject**)((byte*)*(int*)((byte*)bucket + 4) + entryIndex * 8 + 4);
            }
            IteratorNext(array, iterator);
            bucketIndex = *(uint*)iterator;
            if (bucketIndex < *(uint*)((byte*)array + 8))
            {
                var retryBucket = (ObjectBucket*)((byte*)*(int*)((byte*)array + 4) + bucketIndex * 24);
                var retryEntryIndex = *(uint*)((byte*)iterator + 4);
                if (retryEntryIndex < *(uint*)((byte*)retryBucket + 8))
                    return (CUZObject**)((byte*)*(int*)((byte*)retryBucket + 4) + retryEntryIndex * 8 + 4);
            }
            return (CUZObject**)((byte*)array + 20);
        }

        internal static void IncrementHashArrayIterator(HashArray* array, HashArray.Iterator* iterator)
        {
            IteratorNext(array, iterator);
        }

        /// <summary>
        /// Same walk as ObjectArrayIteratorValue, but the object pointer sits at offset 0 of each
        /// entry and the end slot is at byte 24.
        /// </summary>
        internal static CUZObject** HashArrayIteratorKey(HashArray* array, HashArray.Iterator* iterator)
        {
            var bucketIndex = *(uint*)iterator;
            if (bucketIndex < *(uint*)((byte*)array + 8))
            {
                // Same bucket layout as ObjectArrayIteratorValue, but this returns the address of
                // an entry's first word.
                var bucket = (HashBucket*)((byte*)*(int*)((byte*)array + 4) + bucketIndex * 24);
                var entryIndex = *(uint*)((byte*)iterator + 4);
                if (entryIndex < *(uint*)((byte*)bucket + 8))
                    return (CUZObject**)((byte*)*(int*)((byte*)bucket + 4) + entryIndex * 8);
            }
            IteratorNext(array, iterator);
            bucketIndex = *(uint*)iterator;
            if (bucketIndex < *(uint*)((byte*)array + 8))
            {
                var retryBucket = (HashBucket*)((byte*)*(int*)((byte*)array + 4) + bucketIndex * 24);
                var retryEntryIndex = *(uint*)((byte*)iterator + 4);
                if (retryEntryIndex < *(uint*)((byte*)retryBucket + 8))
                    return (CUZObject**)((byte*)*(int*)((byte*)retryBucket + 4) + retryEntryIndex * 8);
            }
            return (CUZObject**)((byte*)array + 24);
        }

        internal static void DestroyNode(HashArray.MHashNode* node)
        {
        }

        internal static HashArray.MHashNode* ConstructNode(HashArray.MHashNode* node)
        {
            return node;
        }

        /// <summary>
        /// The camera pointer is stored at byte 56 of the manager.
        /// </summary>
        internal static MVisCamera* VisManagerGetCamera(MVisManager* manager)
        {
            return (MVisCamera*)*(int*)((byte*)manager + 56);
        }

        /// <summary>
        /// True only when the key value is nonzero and the keycount entry is zero.
        /// </summary>
        internal static bool KeyStaysDown(MInput* input, uint code)
        {
            return input->key[code] != 0 && input->keycount[code] == 0;
        }

        /// <summary>
        /// If the buffer pointer at the first word is set, orphans iterators tied to the container
        /// and deletes the buffer. It then zeroes the words at bytes 0, 4 and 8 so the vector reads
        /// as empty; an already empty vector only gets the zeroing.
        /// </summary>
        internal static void TidyVector(std.ValueStack* vector)
        {
            if (*(int*)vector != 0)
            {
                ContainerOrphanAll((std._Container_base0*)vector);
                delete((void*)*(int*)vector);
            }
            *(int*)vector = 0;
            *(int*)((byte*)vector + 4) = 0;
            *(int*)((byte*)vector + 8) = 0;
        }

        internal static void DestroyNode(std.ValueNode* node)
        {
        }

        /// <summary>
        /// Same teardown as the ValueStack overload.
        /// </summary>
        internal static void TidyVector(std.ListQueue* vector)
        {
            if (*(int*)vector != 0)
            {
                ContainerOrphanAll((std._Container_base0*)vector);
                delete((void*)*(int*)vector);
            }
            *(int*)vector = 0;
            *(int*)((byte*)vector + 4) = 0;
            *(int*)((byte*)vector + 8) = 0;
        }

        internal static void DestroyNode(ObjectMap.MHashNode* node)
        {
        }

        /// <summary>
        /// Deletes the buffer at the first word without clearing the pointer, so the vector must
        /// not be freed or read again afterward.
        /// </summary>
        internal static void DeallocateVector(std.pvector* vector)
        {
            delete((void*)*(int*)vector);
        }

        /// <summary>
        /// count is not used; the block at _Ptr is deleted as a whole.
        /// </summary>
        internal static void AllocatorDeallocate(std.PointerAllocator* allocator, std.Entry* _Ptr, uint count)
        {
            delete((void*)_Ptr);
        }

        /// <summary>
        /// Capacity is the distance between the words at bytes 0 and 8 divided by the four-byte
        /// entry size. It grows by half, unless that would pass 1073741823, in which case the grown
        /// value is 0 and _Count is returned. Example: capacity 10 grows to 15, so a request for 12
        /// returns 15 and a request for 20 returns 20.
        /// </summary>
        internal static uint ListQueueGrowTo(std.ListQueue* listQueue, uint _Count)
        {
            var capacity = (uint)(*((int*)listQueue + 2) - *(int*)listQueue >> 2);
            var half = capacity >> 1;
            var grown = 1073741823U - half < capacity ? 0U : half + capacity;
            return grown < _Count ? _Count : grown;
        }

        internal static std.Entry* ListQueueUninitializedFill(std.ListQueue* listQueue, std.Entry* _Ptr, uint _Count, std.Entry* _Pval)
        {
            std._Nonscalar_ptr_iterator_tag tag = new std._Nonscalar_ptr_iterator_tag();
            // Uses the allocator at byte 12 and returns the pointer _Count four-byte entries past
            // _Ptr.
            UninitializedFill(_Ptr, _Count, _Pval, (std.PointerAllocator*)((byte*)listQueue + 12), 0, tag);
            return (std.Entry*)((byte*)_Ptr + _Count * 4);
        }

        internal static std.Entry* ListQueueUninitializedCopy(std.ListQueue* _this, std.Entry* _First, std.Entry* _Last, std.Entry* _Ptr)
        {
            std._Nonscalar_ptr_iterator_tag tag = new std._Nonscalar_ptr_iterator_tag();
            // Copies [_First, _Last) into raw storage at _Ptr using the allocator at byte 12, and
            // returns the result of UninitializedCopy.
            return UninitializedCopy(_First, _Last, _Ptr, (std.PointerAllocator*)((byte*)_this + 12), 0, tag);
        }

        /// <summary>
        /// Positions the console window and creates App, then sets this thread's culture to en-US
        /// before Game runs, so formatting and parsing in Game use en-US rules. Game's result
        /// becomes the exit code.
        /// </summary>
        [STAThread]
        internal static int wmain(int argc, char** argv)
        {
            PositionCMDWindow();
            new App();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            return Game();
        }

        /// <summary>
        /// The physics world and synced resources are torn down before the configs are deleted, and
        /// the base cleanup in GameCentralDestroy runs last. Either config pointer may be null.
        /// </summary>
        internal static int ClientGameCentralDestroy(ClientGameCentral* central)
        {
            MResRSyncDestroy();
            NewtonDestroy(mnewtonpermanentworld);

            // Each config is torn down with DestroyConfigFile before its memory is deleted. The
            // user config at byte 84 goes before the central config at byte 80.
            var clientUserConfig = (ClientUserConfig*)*(int*)((byte*)central + 84);
            if (clientUserConfig != null)
            {
                DestroyConfigFile((MConfigFile*)clientUserConfig);
                delete((void*)clientUserConfig);
            }

            var clientGameCentralConfig = (ClientGameCentralConfig*)*(int*)((byte*)central + 80);
            if (clientGameCentralConfig != null)
            {
                DestroyConfigFile((MConfigFile*)clientGameCentralConfig);
                delete((void*)clientGameCentralConfig);
            }

            return GameCentralDestroy((MGameCentral*)central);
        }

        /// <summary>
        /// Same bookkeeping as TreeNoteInsert, using the queue's cap, size and growStep.
        /// </summary>
        internal static void QueueNoteInsert(Queue* queue)
        {
            var capacity = (uint)queue->cap;
            if ((uint)queue->size >= capacity)
            {
                Resize(queue, capacity << 1);
                queue->last = 0;
            }
            ++queue->size;

            var half = (uint)queue->cap >> 1;
            if (half > 0)
            {
                if (queue->last == queue->growStep)
                {
                    Resize(queue, half);
                    queue->last = 0;
                }
                if ((uint)queue->size < (uint)queue->cap >> 1)
                    ++queue->last;
            }
        }
    }
}
