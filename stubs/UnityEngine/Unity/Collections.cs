// Stand-in for the engine's native containers and job system (Unity.Collections, Unity.Jobs, Unity.Burst): a native
// array is a managed array with the engine's dispose rules; a scheduled job runs at once on the calling thread.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }
    public enum NativeArrayOptions { UninitializedMemory = 0, ClearMemory = 1 }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)] public sealed class ReadOnlyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)] public sealed class WriteOnlyAttribute : Attribute { }

    public struct NativeArray<T> : IDisposable, IEnumerable<T>, IEquatable<NativeArray<T>> where T : struct
    {
        private T[] m_Buffer;

        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            if (allocator <= Allocator.None) throw new ArgumentException("Allocator must be Temp, TempJob or Persistent", nameof(allocator));
            if (length < 0) throw new ArgumentOutOfRangeException(nameof(length), "Length must be >= 0");
            m_Buffer = new T[length];
        }
        public NativeArray(T[] array, Allocator allocator) : this(array.Length, allocator) { Array.Copy(array, m_Buffer, array.Length); }

        private T[] Buffer => m_Buffer ?? throw new ObjectDisposedException("The NativeArray has been deallocated, it is not allowed to access it");
        public bool IsCreated => m_Buffer != null;
        public int Length => Buffer.Length;
        public T this[int index] { get => Buffer[index]; set => Buffer[index] = value; }
        public void Dispose()
        {
            if (m_Buffer == null) throw new ObjectDisposedException("The NativeArray is already disposed.");
            m_Buffer = null;
        }
        public T[] ToArray() => (T[])Buffer.Clone();
        /// <summary>
        /// An array longer than this one is copied in part here, where Unity throws when the
        /// lengths differ; a shorter one throws from Array.Copy.
        /// </summary>
        public void CopyFrom(T[] array) => Array.Copy(array, Buffer, Length);
        public void CopyTo(T[] array) => Array.Copy(Buffer, array, Length);

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)Buffer).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public bool Equals(NativeArray<T> other) => m_Buffer == other.m_Buffer;
        public override bool Equals(object obj) => obj is NativeArray<T> a && Equals(a);
        public override int GetHashCode() => m_Buffer?.GetHashCode() ?? 0;
    }
}

namespace Unity.Collections.LowLevel.Unsafe
{
}

namespace Unity.Jobs
{
    public interface IJobParallelFor
    {
        void Execute(int index);
    }

    public struct JobHandle
    {
        public bool IsCompleted => true;
        public void Complete() { }
        public static void ScheduleBatchedJobs() { }
    }

    public static class IJobParallelForExtensions
    {
        /// <summary>Runs every index of the job at once, on the calling thread.</summary>
        public static JobHandle Schedule<T>(this T jobData, int arrayLength, int innerloopBatchCount, JobHandle dependsOn = default) where T : struct, IJobParallelFor
        {
            // Unlike Unity, dependsOn is never waited on, and the job's writes are already done
            // when Schedule returns, before Complete is called.
            for (int i = 0; i < arrayLength; i++) jobData.Execute(i);
            return default;
        }
        public static void Run<T>(this T jobData, int arrayLength) where T : struct, IJobParallelFor
        {
            for (int i = 0; i < arrayLength; i++) jobData.Execute(i);
        }
    }
}

namespace Unity.Burst
{
    public enum FloatMode { Default = 0, Strict = 1, Deterministic = 2, Fast = 3 }
    public enum FloatPrecision { Standard = 0, High = 1, Medium = 2, Low = 3 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Assembly)]
    public class BurstCompileAttribute : Attribute
    {
        public FloatMode FloatMode { get; set; }
        public FloatPrecision FloatPrecision { get; set; }
        public bool CompileSynchronously { get; set; }
    }
}
