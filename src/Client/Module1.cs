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
        /// The handle starts with a null target and is kept in the first 4 bytes of the root. That
        /// only fits a 32-bit handle value.
        /// </summary>
        internal static MainMenuRoot* MainMenuRootConstruct(MainMenuRoot* a)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)a = handle.ToInt32();
            return a;
        }

        /// <summary>
        /// Each handle must be freed exactly once. The stored int is zeroed so the root no longer
        /// refers to the freed handle.
        /// </summary>
        internal static void MainMenuRootDestruct(MainMenuRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Free();
            *(int*)a = 0;
        }

        /// <summary>
        /// The handle keeps the window alive until MainMenuRootDestruct frees it.
        /// </summary>
        internal static MainMenuRoot* MainMenuRootSet(MainMenuRoot* a, WindowMainMenu t)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Target = t;
            return a;
        }

        /// <summary>
        /// Returns null until MainMenuRootSet has set a target.
        /// </summary>
        internal static WindowMainMenu MainMenuRootValue(MainMenuRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            return (WindowMainMenu)gCHandle.Target;
        }

        internal static WindowMainMenu MainMenuRootMember(MainMenuRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            return (WindowMainMenu)gCHandle.Target;
        }

        internal static WindowsLogoRoot* WindowsLogoRootConstruct(WindowsLogoRoot* a)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)a = handle.ToInt32();
            return a;
        }

        internal static void WindowsLogoRootDestruct(WindowsLogoRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Free();
            *(int*)a = 0;
        }

        internal static LogoRoot* LogoRootConstruct(LogoRoot* a)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)a = handle.ToInt32();
            return a;
        }

        internal static void LogoRootDestruct(LogoRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Free();
            *(int*)a = 0;
        }

        internal static LevelNumberRoot* LevelNumberRootConstruct(LevelNumberRoot* a)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)a = handle.ToInt32();
            return a;
        }

        internal static void LevelNumberRootDestruct(LevelNumberRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Free();
            *(int*)a = 0;
        }

        internal static MenuRoot* MenuRootConstruct(MenuRoot* a)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)a = handle.ToInt32();
            return a;
        }

        internal static void MenuRootDestruct(MenuRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Free();
            *(int*)a = 0;
        }

        internal static TitleLogoRoot* TitleLogoRootConstruct(TitleLogoRoot* a)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)a = handle.ToInt32();
            return a;
        }

        internal static void TitleLogoRootDestruct(TitleLogoRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Free();
            *(int*)a = 0;
        }

        internal static StartLogoRoot* StartLogoRootConstruct(StartLogoRoot* a)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)a = handle.ToInt32();
            return a;
        }

        internal static void StartLogoRootDestruct(StartLogoRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Free();
            *(int*)a = 0;
        }

        internal static SystemLogoRoot* SystemLogoRootConstruct(SystemLogoRoot* a)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)a = handle.ToInt32();
            return a;
        }

        internal static void SystemLogoRootDestruct(SystemLogoRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Free();
            *(int*)a = 0;
        }

        internal static LevelListMenuRoot* LevelListMenuRootConstruct(LevelListMenuRoot* a)
        {
            IntPtr handle = (IntPtr)GCHandle.Alloc(null);
            *(int*)a = handle.ToInt32();
            return a;
        }

        internal static void LevelListMenuRootDestruct(LevelListMenuRoot* a)
        {
            GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)a);
            gCHandle.Free();
            *(int*)a = 0;
        }

        /// <summary>
        /// True only when both the key state and its count are zero.
        /// </summary>
        internal static bool KeyStaysUp(MInput* a, uint k)
        {
            return a->key[k] == 0 && a->keycount[k] == 0;
        }

        internal static void MessageNoteInsert(Message* a)
        {
            // When count reaches the capacity, the store is resized to double, e.g. 8 to 16,
            // before count is raised.
            var size = (uint)a->sizex;
            if ((uint)a->count >= size)
            {
                Resize(a, size << 1);
                a->last = 0;
            }
            ++a->count;

            // The half is re-read after any resize, so it reflects the capacity now in effect.
            var sizeOver2 = (uint)a->sizex >> 1;
            if (sizeOver2 > 0)
            {
                // Each time last reaches the step value, the resize routine is called with half
                // the capacity and last starts over. Last only advances while count is below half
                // the capacity.
                if (a->last == a->syncx)
                {
                    Resize(a, sizeOver2);
                    a->last = 0;
                }
                if ((uint)a->count < (uint)a->sizex >> 1)
                    ++a->last;
            }
        }

        internal static long time(long* _Time)
        {
            return _time64(_Time);
        }

        internal static int localtime_s(tm* _Tm, long* _Time)
        {
            return _localtime64_s(_Tm, _Time);
        }

        /// <summary>
        /// Only matrix[1..9] are written, as a 3x3 block; any other entries of m keep their values.
        /// The result is a pure rotation only for a unit quaternion.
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
            var num = quat->vector[1] * 2f;
            _yq = quat->vector[2] * 2f;
            _xq = quat->vector[3] * 2f;
            _s = num * quat->scalar;
            _r = _yq * quat->scalar;
            _t = _xq * quat->scalar;
            _xs = num * quat->vector[1];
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

        internal static bool btu(CUZBall* pthis, float ap)
        {
            return false;
        }

        internal static void PhysicsApplyForceAndTorque_ZBall(NewtonBody* body, float timestep, int threadIndex)
        {
            var ball = (CUZBall*)NewtonBodyGetUserData(body);
            NewtonBodyAddForce(body, (float*)((byte*)ball + 104));
        }

        internal static void CUZBallDestroyBody(CUZBall* ball)
        {
            NewtonDestroyBody((NewtonWorld*)*(int*)((byte*)windowregionwalkover + 128), (NewtonBody*)*(int*)((byte*)ball + 120));
        }

        internal static void CUZBallReleaseVisuals(CUZBall* ball)
        {
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)ball + 144));
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)ball + 136));
        }

        internal static void TreeNoteInsert(Tree* a)
        {
            var cap = (uint)a->cap;
            if ((uint)a->size >= cap)
            {
                Resize(a, cap << 1);
                a->last = 0;
            }
            ++a->size;

            var half = (uint)a->cap >> 1;
            if (half > 0)
            {
                if (a->last == a->growStep)
                {
                    Resize(a, half);
                    a->last = 0;
                }
                if ((uint)a->size < (uint)a->cap >> 1)
                    ++a->last;
            }
        }

        internal static Vector3* ConstructVector3(Vector3* a, float* v0, float* v1, float* v2)
        {
            a->x = *v0;
            a->y = *v1;
            a->z = *v2;
            return a;
        }

        internal static void BitArrayNoteInsert(BitArray* a)
        {
            var capacity = (uint)a->capacity;
            if ((uint)a->count >= capacity)
            {
                Resize(a, capacity << 1);
                a->last = 0;
            }
            ++a->count;

            var half = (uint)a->capacity >> 1;
            if (half > 0)
            {
                if (a->last == a->syncunit)
                {
                    Resize(a, half);
                    a->last = 0;
                }
                if ((uint)a->count < (uint)a->capacity >> 1)
                    ++a->last;
            }
        }

        /// <summary>
        /// The force written to floats 17..19 (byte 68) is the vector
        /// PhysicsApplyForceAndTorque_ZBox passes to NewtonBodyAddForce, so this sets the box's
        /// gravity along -z.
        /// </summary>
        internal static void CUZBoxUpdateForce(CUZBox* a)
        {
            // Any position coordinate outside (-100, 100) raises the flag at byte 12. A NaN
            // coordinate fails both comparisons and raises it too.
            if (!(-100.0 < *((float*)a + 5) && *((float*)a + 5) < 100.0)
                || !(-100.0 < *((float*)a + 6) && *((float*)a + 6) < 100.0)
                || !(-100.0 < *((float*)a + 7) && *((float*)a + 7) < 100.0))
            {
                *((sbyte*)a + 12) = 1;
            }
            *((float*)a + 17) = 0f;
            *((float*)a + 18) = 0f;
            *((float*)a + 19) = -9.8173f;
        }

        internal static bool buy(CUZBox* a, float ap)
        {
            return false;
        }

        internal static void PhysicsApplyForceAndTorque_ZBox(NewtonBody* body, float timestep, int threadIndex)
        {
            var box = (CUZBox*)NewtonBodyGetUserData(body);
            NewtonBodyAddForce(body, (float*)((byte*)box + 68));
        }

        internal static void CUZBoxDestroyBody(CUZBox* vizModel)
        {
            NewtonDestroyBody((NewtonWorld*)*(int*)((byte*)windowregionwalkover + 128), (NewtonBody*)*(int*)((byte*)vizModel + 84));
        }

        internal static void CUZBoxReleaseVisual(CUZBox* a)
        {
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)a + 96));
        }

        internal static void CUZBoxPlaceVisual(CUZBox* a)
        {
            // The position comes from the same floats 5..7 checked in CUZBoxUpdateForce. The angle
            // at byte 80 is turned back a quarter turn (pi/2 as a float) before it is handed to the
            // visual.
            VisManagerPlaceObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)a + 96),
                *(float*)((byte*)a + 20), *(float*)((byte*)a + 24), *(float*)((byte*)a + 28),
                0f, 0f, (float)(*(float*)((byte*)a + 80) - 1.5707963705062866));
        }

        internal static Vector3* AddVector3(Vector3* a, Vector3* v)
        {
            a->x += v->x;
            a->y += v->y;
            a->z += v->z;
            return a;
        }

        internal static void ObjectBucketNoteInsert(ObjectBucket* a)
        {
            var capacity = (uint)a->capacity;
            if ((uint)a->count >= capacity)
            {
                Resize(a, capacity << 1);
                a->last = 0;
            }
            ++a->count;

            var half = (uint)a->capacity >> 1;
            if (half > 0)
            {
                if (a->last == a->syncunit)
                {
                    Resize(a, half);
                    a->last = 0;
                }
                if ((uint)a->count < (uint)a->capacity >> 1)
                    ++a->last;
            }
        }

        internal static void DestroyNode(ObjectArray.MHashNode* a)
        {
        }

        internal static ObjectArray.MHashNode* ConstructNode(ObjectArray.MHashNode* a)
        {
            return a;
        }

        internal static float NextRandomFloat(MRand* a, float valuemin, float valuemax)
        {
            // The product is taken in 64 bits so that state times 16807 cannot overflow before the
            // modulo by 2147483647. The result is below 2^31, so it fits back into the uint state.
            // A state of 0 stays 0 on every call.
            var num = (uint)(*(uint*)a * 16807UL % 2147483647UL);
            *(uint*)a = num;
            // Only the low 16 bits are used, and 1.52587890625E-05 is 1/65536, so the fraction
            // lies in [0, 1). For example, with min 2, max 10 and low bits 32768, the result is 2
            // + 8 * 0.5 = 6.
            return (float)((float)((valuemax - valuemin) * (double)(num & 65535U) * 1.52587890625E-05) + (double)valuemin);
        }

        internal static float NextRandomFloat(MRand* a, float valuemax)
        {
            var num = (uint)(*(uint*)a * 16807UL % 2147483647UL);
            *(uint*)a = num;
            return (float)((double)(num & 65535U) * valuemax * 1.52587890625E-05);
        }

        internal static Vector3* AssignVector3(Vector3* a, Vector3* v)
        {
            a->x = v->x;
            a->y = v->y;
            a->z = v->z;
            return a;
        }

        internal static void bvx(CUZShot* a)
        {
        }

        internal static void bvy(CUZShot* a)
        {
        }

        internal static void bvz(CUZShot* a)
        {
        }

        internal static void bwa(CUZShot* a)
        {
        }

        internal static void CUZShotReleaseVisual(CUZShot* a)
        {
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)a + 112));
        }

        internal static void CUZShotPlaceVisual(CUZShot* a)
        {
            VisManagerPlaceObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)a + 112),
                *(float*)((byte*)a + 20), *(float*)((byte*)a + 24), *(float*)((byte*)a + 28),
                0f, 0f, 0f);
        }

        internal static void SerializeModel2(Model2* a, MSerializeBuffer* b)
        {
            SerializeInt(b, a->iCmdCnt);
            SerializeInt(b, a->iCmdCnt2);
            SerializeInt(b, a->iCmdCnt3);
        }

        /// <summary>
        /// The shared rayhit and rayhitmindist are only ever lowered here, so they must be reset
        /// before each cast. Otherwise hits farther than the previous cast's nearest are ignored.
        /// </summary>
        internal static float NRayCallbackQueryRay(NewtonBody* body, float* hitNormal, int collisionID, void* userData, float intersetParam)
        {
            if (intersetParam < (double)rayhitmindist)
            {
                var p = NewtonBodyGetUserData(body);
                if (p != null)
                {
                    rayhit = (CUZObject*)p;
                    rayhitmindist = intersetParam;
                    return intersetParam;
                }
                // A nearer body without user data still takes the distance but clears rayhit. This
                // way an unowned body in front hides objects behind it.
                rayhit = null;
                rayhitmindist = intersetParam;
            }
            return rayhitmindist;
        }

        /// <summary>
        /// Clamps x and y only; z is left as is. This expects bb0 to be no greater than bb1 on each
        /// axis.
        /// </summary>
        internal static void ClipPointToRectangle(Vector3* point, Vector3* bb0, Vector3* bb1)
        {
            if (point->x < (double)bb0->x)
            {
                point->x = bb0->x;
            }
            else if (point->x > (double)bb1->x)
            {
                point->x = bb1->x;
            }

            if (point->y < (double)bb0->y)
            {
                point->y = bb0->y;
            }
            else if (point->y > (double)bb1->y)
            {
                point->y = bb1->y;
            }
        }

        internal static void PhysicsApplyForceAndTorque_ZUnit(NewtonBody* body, float timestep, int threadIndex)
        {
            var unit = (CUZUnit*)NewtonBodyGetUserData(body);
            NewtonBodyAddForce(body, (float*)((byte*)unit + 104));
        }

        internal static void CUZUnitDestroyBody(CUZUnit* a)
        {
            NewtonDestroyBody((NewtonWorld*)*(int*)((byte*)windowregionwalkover + 128), (NewtonBody*)*(int*)((byte*)a + 128));
        }

        internal static void CUZUnitReleaseVisuals(CUZUnit* a)
        {
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)a + 280));
            VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), (ulong)*(long*)((byte*)a + 264));
            // The third visual is optional and is released only when its id is nonzero; the other
            // two are always released.
            var viz3 = (ulong)*(long*)((byte*)a + 272);
            if (viz3 != 0)
                VisManagerReleaseObject(*(int*)((byte*)windowregionwalkover + 152), viz3);
        }

        internal static Vector3* NormalizeVector3(Vector3* a)
        {
            double y = a->y;
            double x = a->x;
            double z = a->z;
            // A zero vector gives an infinite reciprocal, which turns the components into NaN.
            var length = (float)(1.0 / (float)Math.Sqrt((float)(x * x + y * y + z * z)));
            a->x *= length;
            a->y = length * a->y;
            a->z *= length;
            return a;
        }

        internal static float Vector3SquaredLength(Vector3* a)
        {
            var z = a->z;
            double x = a->x;
            var y = a->y;
            return (float)(x * (double)x + y * (double)y + z * (double)z);
        }

        internal static float Vector3Length(Vector3* a)
        {
            var z = a->z;
            double x = a->x;
            var y = a->y;
            return (float)Math.Sqrt((float)(x * (double)x + y * (double)y + z * (double)z));
        }

        /// <summary>
        /// Squared length of the xy part only; z is ignored.
        /// </summary>
        internal static float Vector3SquaredLengthXY(Vector3* a)
        {
            var y = a->y;
            var x = (double)a->x;
            return (float)(x * x + y * (double)y);
        }

        /// <summary>
        /// Rotates in the xy plane by r radians, leaving z unchanged; for example, (1, 0) at pi/2
        /// becomes (0, 1).
        /// </summary>
        internal static void RotateVector3XY(Vector3* a, float r)
        {
            var c = (float)Math.Cos(r);
            var s = (float)Math.Sin(r);
            // The new y is computed first because x is overwritten on the next line.
            var y = (float)(a->y * (double)c + a->x * (double)s);
            a->x = (float)(a->x * (double)c - a->y * (double)s);
            a->y = y;
        }

        internal static Vector2* ScaleVector2(Vector2* a, float v)
        {
            a->x = v * a->x;
            a->y = a->y * v;
            return a;
        }

        /// <summary>
        /// A zero vector gives NaN components here as well.
        /// </summary>
        internal static Vector2* NormalizeVector2(Vector2* a)
        {
            double y = a->y;
            var x = (double)a->x;
            var length = (float)(1.0 / (float)Math.Sqrt((float)(x * x + y * y)));
            a->x *= length;
            a->y = length * a->y;
            return a;
        }

        internal static void RotateVector2(Vector2* a, float r)
        {
            var c = (float)Math.Cos(r);
            var s = (float)Math.Sin(r);
            var y = (float)(a->y * (double)c + a->x * (double)s);
            a->x = (float)(a->x * (double)c - a->y * (double)s);
            a->y = y;
        }

        internal static void IncrementObjectArrayIterator(ObjectArray* a, ObjectArray.Iterator* i)
        {
            IteratorNext(a, i);
        }

        /// <summary>
        /// If the iterator's bucket or slot index is out of range, it is advanced with IteratorNext
        /// and checked once more. Failing again returns the end slot at byte 20 of the array.
        /// </summary>
        internal static CUZObject** ObjectArrayIteratorValue(ObjectArray* a, ObjectArray.Iterator* i)
        {
            var first = *(uint*)i;
            if (first < *(uint*)((byte*)a + 8))
            {
                // Buckets are 24 bytes apart and entries 8 bytes, with the object pointer at
                // offset 4 of each entry.
                var ptr = (ObjectBucket*)((byte*)*(int*)((byte*)a + 4) + first * 24);
                var second = *(uint*)((byte*)i + 4);
                if (second < *(uint*)((byte*)ptr + 8))
                    return (CUZObject**)((byte*)*(int*)((byte*)ptr + 4) + second * 8 + 4);
            }
            IteratorNext(a, i);
            first = *(uint*)i;
            if (first < *(uint*)((byte*)a + 8))
            {
                var i2 = (ObjectBucket*)((byte*)*(int*)((byte*)a + 4) + first * 24);
                var second2 = *(uint*)((byte*)i + 4);
                if (second2 < *(uint*)((byte*)i2 + 8))
                    return (CUZObject**)((byte*)*(int*)((byte*)i2 + 4) + second2 * 8 + 4);
            }
            return (CUZObject**)((byte*)a + 20);
        }

        internal static void IncrementHashArrayIterator(HashArray* a, HashArray.Iterator* i)
        {
            IteratorNext(a, i);
        }

        /// <summary>
        /// Same walk as ObjectArrayIteratorValue, but the object pointer sits at offset 0 of each
        /// entry and the end slot is at byte 24.
        /// </summary>
        internal static CUZObject** HashArrayIteratorKey(HashArray* a, HashArray.Iterator* i)
        {
            var first = *(uint*)i;
            if (first < *(uint*)((byte*)a + 8))
            {
                var ptr = (HashBucket*)((byte*)*(int*)((byte*)a + 4) + first * 24);
                var second = *(uint*)((byte*)i + 4);
                if (second < *(uint*)((byte*)ptr + 8))
                    return (CUZObject**)((byte*)*(int*)((byte*)ptr + 4) + second * 8);
            }
            IteratorNext(a, i);
            first = *(uint*)i;
            if (first < *(uint*)((byte*)a + 8))
            {
                var i2 = (HashBucket*)((byte*)*(int*)((byte*)a + 4) + first * 24);
                var second2 = *(uint*)((byte*)i + 4);
                if (second2 < *(uint*)((byte*)i2 + 8))
                    return (CUZObject**)((byte*)*(int*)((byte*)i2 + 4) + second2 * 8);
            }
            return (CUZObject**)((byte*)a + 24);
        }

        internal static void DestroyNode(HashArray.MHashNode* a)
        {
        }

        internal static HashArray.MHashNode* ConstructNode(HashArray.MHashNode* a)
        {
            return a;
        }

        internal static MVisCamera* VisManagerGetCamera(MVisManager* p)
        {
            return (MVisCamera*)*(int*)((byte*)p + 56);
        }

        /// <summary>
        /// True only when the key state is nonzero and its count is zero.
        /// </summary>
        internal static bool KeyStaysDown(MInput* a, uint k)
        {
            return a->key[k] != 0 && a->keycount[k] == 0;
        }

        /// <summary>
        /// All three words are zeroed after freeing, so a second call finds a null buffer and frees
        /// nothing.
        /// </summary>
        internal static void TidyVector(std.ValueStack* a)
        {
            if (*(int*)a != 0)
            {
                ContainerOrphanAll((std._Container_base0*)a);
                delete((void*)*(int*)a);
            }
            *(int*)a = 0;
            *(int*)((byte*)a + 4) = 0;
            *(int*)((byte*)a + 8) = 0;
        }

        internal static void byq(std.ValueStack* a)
        {
            if (*(int*)a != 0)
            {
                ContainerOrphanAll((std._Container_base0*)a);
                delete((void*)*(int*)a);
            }
            *(int*)a = 0;
            *(int*)((byte*)a + 4) = 0;
            *(int*)((byte*)a + 8) = 0;
        }

        internal static void DestroyNode(std.ValueNode* a)
        {
        }

        internal static void TidyVector(std.ListQueue* a)
        {
            if (*(int*)a != 0)
            {
                ContainerOrphanAll((std._Container_base0*)a);
                delete((void*)*(int*)a);
            }
            *(int*)a = 0;
            *(int*)((byte*)a + 4) = 0;
            *(int*)((byte*)a + 8) = 0;
        }

        internal static void DestroyNode(ObjectMap.MHashNode* a)
        {
        }

        internal static void DeallocateVector(std.pvector* a)
        {
            delete((void*)*(int*)a);
        }

        internal static void AllocatorDeallocate(std.PointerAllocator* a, std.Entry* _Ptr, uint count)
        {
            delete((void*)_Ptr);
        }

        internal static uint ListQueueGrowTo(std.ListQueue* a, uint _Count)
        {
            var num = (uint)(*((int*)a + 2) - *(int*)a >> 2);
            var num2 = num >> 1;
            // Growth is one and a half times the current element count, e.g. 10 to 15. If that
            // would pass 1073741823 the growth is 0, and the requested count is returned instead
            // whenever it is larger.
            var grown = 1073741823U - num2 < num ? 0U : num2 + num;
            return grown < _Count ? _Count : grown;
        }

        internal static std.Entry* ListQueueUninitializedFill(std.ListQueue* listQueue, std.Entry* _Ptr, uint _Count, std.Entry* _Pval)
        {
            std._Nonscalar_ptr_iterator_tag tag = new std._Nonscalar_ptr_iterator_tag();
            UninitializedFill(_Ptr, _Count, _Pval, (std.PointerAllocator*)((byte*)listQueue + 12), 0, tag);
            // Entries are 4 bytes, so this points just past the _Count filled entries.
            return (std.Entry*)((byte*)_Ptr + _Count * 4);
        }

        internal static std.Entry* ListQueueUninitializedCopy(std.ListQueue* _this, std.Entry* _First, std.Entry* _Last, std.Entry* _Ptr)
        {
            std._Nonscalar_ptr_iterator_tag tag = new std._Nonscalar_ptr_iterator_tag();
            return UninitializedCopy(_First, _Last, _Ptr, (std.PointerAllocator*)((byte*)_this + 12), 0, tag);
        }

        /// <summary>
        /// WPF needs the UI thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        internal static int wmain(int argc, char** argv)
        {
            PositionCMDWindow();
            new App();
            // Culture is fixed before Game() runs, so number formatting and parsing there use
            // en-US rules, such as the '.' decimal separator.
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

        internal static void QueueNoteInsert(Queue* a)
        {
            var capacity = (uint)a->cap;
            if ((uint)a->size >= capacity)
            {
                Resize(a, capacity << 1);
                a->last = 0;
            }
            ++a->size;

            var half = (uint)a->cap >> 1;
            if (half > 0)
            {
                if (a->last == a->growStep)
                {
                    Resize(a, half);
                    a->last = 0;
                }
                if ((uint)a->size < (uint)a->cap >> 1)
                    ++a->last;
            }
        }
    }
}
