/*
 * Tests the physics layer built on the Newton library: world setup, a box falling under gravity,
 * nearest-hit ray filtering and unit contact callbacks. World allocates and initializes a zeroed
 * 36-byte PhysicsWorld, and WorldOf reads its NewtonWorld pointer at offset 24. Before game
 * objects are created, the global windowregionwalkover is pointed at a zeroed block carrying that
 * world at offset 128. Each test restores the globals it changes and frees its blocks.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

public unsafe class PhysicsTests
{
    static byte* Zeroed(int size)
    {
        var p = (byte*)Marshal.AllocHGlobal(size);
        // Zeroed so every struct starts with null pointers and zero flags.
        for (int i = 0; i < size; i++) p[i] = 0;
        return p;
    }

    static PhysicsWorld* World(float* bounds)
    {
        var physics = (PhysicsWorld*)Zeroed(36);
        // PhysicsWorldInitialize returns 0 here, and the test relies on that.
        Assert.Equal(0, Module1.PhysicsWorldInitialize(physics, bounds));
        return physics;
    }

    static NewtonWorld* WorldOf(PhysicsWorld* physics) => *(NewtonWorld**)((byte*)physics + 24);

    static NewtonBody* Body(NewtonWorld* world, int group, void* user, float x)
    {
        var matrix = stackalloc float[16];
        // An identity matrix with the x translation at index 12, because a Newton matrix stores
        // its translation in the last row. The shape is released once the body has been created
        // from it.
        matrix[0] = matrix[5] = matrix[10] = matrix[15] = 1f;
        matrix[12] = x;
        var shape = Module1.NewtonCreateBox(world, 1f, 1f, 1f, 0, null);
        var body = Module1.NewtonCreateBody(world, shape, matrix);
        Module1.NewtonReleaseCollision(world, shape);
        Module1.NewtonBodySetMaterialGroupID(body, group);
        Module1.NewtonBodySetUserData(body, user);
        return body;
    }

    [Fact]
    public void WorldHoldsItsBoundsAndTwoGroups()
    {
        var bounds = stackalloc float[] { -100f, -90f, -80f, 100f, 90f, 80f };
        var physics = World(bounds);
        // The six bounds floats are copied to the start of PhysicsWorld: the minimum corner, then
        // the maximum.
        for (int i = 0; i < 6; i++) Assert.Equal(bounds[i], ((float*)physics)[i]);
        var world = WorldOf(physics);
        Assert.True(Module1.NewtonWorldGetUserData(world) == physics);
        // Two material group ids at offsets 28 and 32, both nonzero and distinct from each other.
        int first = *(int*)((byte*)physics + 28), second = *(int*)((byte*)physics + 32);
        Assert.NotEqual(0, first);
        Assert.NotEqual(0, second);
        Assert.NotEqual(first, second);
        Module1.NewtonDestroy(world);
        Marshal.FreeHGlobal((IntPtr)physics);
    }

    [Fact]
    public void BoxFallsUnderGravityAndLeavesTheBounds()
    {
        var saved = Module1.windowregionwalkover;
        var bounds = stackalloc float[] { -100f, -100f, -100f, 100f, 100f, 100f };
        var physics = World(bounds);
        var world = WorldOf(physics);
        var region = Zeroed(160);
        *(NewtonWorld**)(region + 128) = world;
        Module1.windowregionwalkover = (WindowRegionWalkover*)region;
        var box = (CUZBox*)Zeroed(104);
        try
        {
            Client.Module1.CreateBox(box, 0f, 0f, -90f);
            // The box's body pointer is at byte 84.
            var body = *(NewtonBody**)((byte*)box + 84);
            var matrix = stackalloc float[16];
            float lastZ = -90f;
            for (int step = 0; step < 2; step++)
            {
                // Byte 12 stays 0 while the box is inside the bounds. It reads 1 after the second
                // one-second step, once the box has fallen from z = -90.
                Assert.Equal(0, *((sbyte*)box + 12));
                Module1.NewtonUpdate(world, 1f);
                Module1.NewtonBodyGetMatrix(body, matrix);
                Assert.True(matrix[14] < lastZ);
                lastZ = matrix[14];
                // The box's position follows its body.
                for (int i = 0; i < 3; i++) ((float*)box)[5 + i] = matrix[12 + i];
                // UpdateForce reads the position that was just copied into floats 5 to 7 of the
                // box, so the copy has to come first.
                Client.Module1.CUZBoxUpdateForce(box);
            }
            Assert.Equal(1, *((sbyte*)box + 12));
            // The body is destroyed here, before the finally block destroys the world.
            Client.Module1.CUZBoxDestroyBody(box);
        }
        finally
        {
            Module1.windowregionwalkover = saved;
            Module1.NewtonDestroy(world);
            Marshal.FreeHGlobal((IntPtr)box);
            Marshal.FreeHGlobal((IntPtr)region);
            Marshal.FreeHGlobal((IntPtr)physics);
        }
    }

    [Fact]
    public void RayKeepsTheNearestHitAndAnUnownedBodyHidesWhatIsBehind()
    {
        // The callback reads and writes the globals rayhit and rayhitmindist, so they are saved
        // here and restored at the end.
        float savedDist = Module1.rayhitmindist;
        var savedHit = Module1.rayhit;
        var world = Module1.NewtonCreate();
        var obj = Zeroed(32);
        var owned = Body(world, 0, obj, 0f);
        var unowned = Body(world, 0, null, 0f);
        Module1.rayhit = null;
        Module1.rayhitmindist = 1.1f;
        // Each call returns the nearest distance so far. 0.6 beats the starting 1.1 and records
        // obj, while 0.8 keeps 0.6 and obj. The unowned body at 0.3 becomes nearest and sets
        // rayhit to null. The owned body at 0.5 then loses to 0.3, so rayhit stays null.
        Assert.Equal(0.6f, Client.Module1.NRayCallbackQueryRay(owned, null, 0, null, 0.6f));
        Assert.True(Module1.rayhit == obj);
        Assert.Equal(0.6f, Client.Module1.NRayCallbackQueryRay(owned, null, 0, null, 0.8f));
        Assert.True(Module1.rayhit == obj);
        Assert.Equal(0.3f, Client.Module1.NRayCallbackQueryRay(unowned, null, 0, null, 0.3f));
        Assert.True(Module1.rayhit == null);
        Assert.Equal(0.3f, Client.Module1.NRayCallbackQueryRay(owned, null, 0, null, 0.5f));
        Assert.True(Module1.rayhit == null);
        Module1.rayhit = savedHit;
        Module1.rayhitmindist = savedDist;
        Module1.NewtonDestroy(world);
        Marshal.FreeHGlobal((IntPtr)obj);
    }

    [Fact]
    public void UnitContactsInEitherOrderLetUnitsJump()
    {
        var saved = Module1.windowregionwalkover;
        var bounds = stackalloc float[] { -100f, -100f, -100f, 100f, 100f, 100f };
        var physics = World(bounds);
        var world = WorldOf(physics);
        int first = *(int*)((byte*)physics + 28);
        var region = Zeroed(160);
        *(NewtonWorld**)(region + 128) = world;
        Module1.windowregionwalkover = (WindowRegionWalkover*)region;
        byte* unitA = Zeroed(288), terrain = Zeroed(288), unitB = Zeroed(288);
        // Created A, terrain, B: the stand-in pairs (B, terrain) and (terrain, A).
        Client.Module1.CreateUnit((CUZUnit*)unitA, -0.5f, 0f, 0f);
        // The terrain body goes into the world's first material group.
        Body(world, first, terrain, 0f);
        Client.Module1.CreateUnit((CUZUnit*)unitB, 0.5f, 0f, 0f);
        // One short step with the units at x = -0.5 and x = 0.5 sets byte 132 of both units to 1,
        // whichever side of the pair each one is on. The terrain's byte 132 stays 0.
        Module1.NewtonUpdate(world, 0.01f);
        Assert.Equal(1, unitA[132]);
        Assert.Equal(1, unitB[132]);
        Assert.Equal(0, terrain[132]);

        Client.Module1.CUZUnitDestroyBody((CUZUnit*)unitA);
        Client.Module1.CUZUnitDestroyBody((CUZUnit*)unitB);
        unitB[132] = 0;
        // With both unit bodies destroyed, the next step produces no unit contacts, so the cleared
        // byte stays 0.
        Module1.NewtonUpdate(world, 0.01f);
        Assert.Equal(0, unitB[132]);
        Module1.windowregionwalkover = saved;
        Module1.NewtonDestroy(world);
        foreach (var p in new[] { (IntPtr)unitA, (IntPtr)terrain, (IntPtr)unitB, (IntPtr)region, (IntPtr)physics })
            Marshal.FreeHGlobal(p);
    }
}
