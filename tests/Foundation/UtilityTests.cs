/*
 * Exercises the foundation utilities: pooled lists from FreeList, a fixed-size ring buffer,
 * quaternions compressed by NetworkWriter and read back by NetworkReader, re-creation by the
 * Singleton base class, a sampler that filters its samples, and the compact byte form of a token.
 * Most tests build their own objects, but the FreeList and singleton tests go through shared
 * static instances.
 */
using System.Collections.Generic;
using MIVAREX.Utility;
using Rennelor.Pooling;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Tests.Foundation
{
    public class UtilityTests
    {
        /// <summary>
        /// An empty subclass gives the singleton test a Singleton type of its own, apart from any
        /// other singleton.
        /// </summary>
        public class ProbeSingleton : Singleton<ProbeSingleton> { }

        [Fact]
        public void FreeListHandsOutClearedListsAndReusesThem()
        {
            List<int> list = FreeList.Instance.GetList<int>(4);
            list.Add(9);
            FreeList.Instance.Return(list);

            // The list just returned is the only one pooled, so it comes back emptied and grown to
            // the larger capacity. A further request while it is out gets a different list.
            List<int> again = FreeList.Instance.GetList<int>(32);
            Assert.Same(list, again);
            Assert.Empty(again);
            Assert.True(again.Capacity >= 32);
            Assert.NotSame(again, FreeList.Instance.GetList<int>(4));
        }

        [Fact]
        public void RingbufferKeepsTheNewest()
        {
            var ring = new Ringbuffer<int>(3);
            Assert.Throws<System.IndexOutOfRangeException>(() => ring.First);
            // With capacity three, pushing 1 to 5 drops 1 and 2 and leaves 3, 4, 5, from oldest to
            // newest.
            for (int i = 1; i <= 5; i++) ring.Push(i);
            Assert.Equal(3u, ring.Count);
            Assert.Equal(3, ring.First);
            Assert.Equal(5, ring.Last);
        }

        [Theory]
        [InlineData(0.1f, 0.2f, 0.3f, 0.927f)]
        [InlineData(-0.7f, 0.1f, 0.1f, 0.7f)]
        [InlineData(0f, 1f, 0f, 0f)]
        public void QuaternionCompressionRoundTripsWithinPrecision(float x, float y, float z, float w)
        {
            // Quaternion.Angle measures in degrees, so the round trip must land within a tenth of
            // a degree.
            Quaternion q = new Quaternion(x, y, z, w).normalized;
            var writer = new NetworkWriter();
            writer.WriteCompressedQuaternion(q);
            Quaternion back = new NetworkReader(writer.ToArray()).ReadCompressedQuaternion();
            Assert.True(Quaternion.Angle(q, back) < 0.1f, $"{q} came back as {back}");
        }

        [Fact]
        public void ZeroQuaternionIsRefused()
        {
            Assert.Throws<System.ArgumentException>(() => new NetworkWriter().WriteCompressedQuaternion(new Quaternion(0, 0, 0, 0)));
        }

        [Fact]
        public void SingletonIsMadeAgainAfterItsInstanceIsDestroyed()
        {
            ProbeSingleton first = Singleton<ProbeSingleton>.Instance;
            // As a scene change destroys a scene's singleton: the game is not quitting.
            Object.DestroyImmediate(first.gameObject);

            ProbeSingleton second = Singleton<ProbeSingleton>.Instance;
            // This compares with != rather than Assert.NotNull because Unity's overloaded equality
            // treats a destroyed object as null even though the reference is not null.
            Assert.True(second != null);
            Assert.NotSame(first, second);
        }

        [Fact]
        public void StatisticSamplerFiguresMatchItsSamples()
        {
            var sampler = new StatisticSampler<int>(10) { RejectIf = s => s < 0 };
            // With nothing recorded, Median throws rather than giving a default.
            Assert.Throws<System.ArithmeticException>(() => sampler.Median);
            // -1 fails RejectIf, which leaves 7, 3, 9, 1, 5; sorted they are 1, 3, 5, 7, 9, so the
            // count is 5 and the median is 5.
            foreach (int s in new[] { 7, -1, 3, 9, 1, 5 }) sampler.Record(s);
            Assert.Equal(5, sampler.Count);
            Assert.Equal(1, sampler.Min);
            Assert.Equal(5, sampler.Median);
            Assert.Equal(9, sampler.Max);
        }

        [Fact]
        public void TokenCompactFormRoundTripsStringsLongerThanItsFirstBuffer()
        {
            JWTUtils.JWTData token = JWTUtils.JWTData.Default;
            token.payload = new JWTUtils.JWTData.Payload { payload = new string('p', 200), nbf = 10, exp = 20, iat = 5, iss = "issuer", aud = "audience" };
            token.signature = new string('s', 86);

            byte[] bytes = token.ToByteArray(out long length);
            JWTUtils.JWTData back = JWTUtils.JWTData.FromByteArray(bytes);

            Assert.Equal(316, length);
            Assert.Equal((token.payload.payload, 10, 20, 5, "issuer", "audience"), (back.payload.payload, back.payload.nbf, back.payload.exp, back.payload.iat, back.payload.iss, back.payload.aud));
            Assert.Equal(token.signature, back.signature);
        }

        [Fact]
        public void TokenCompactFormRefusesAStringTooLongForItsLengthByte()
        {
            JWTUtils.JWTData token = JWTUtils.JWTData.Default;
            token.payload = new JWTUtils.JWTData.Payload { payload = new string('p', 300), iss = "issuer", aud = "audience" };
            token.signature = "signature";

            // One byte counts only up to 255, so a 300-character payload cannot be written.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => token.ToByteArray(out _));
        }
    }
}
