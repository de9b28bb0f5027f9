/*
 * Test case of the fakeable-data classes: FakeableTestData wraps a real TestData, supplies a fixed
 * default fake of (5, "default", true) and tags itself with the Test feature, while
 * FakeableTestDataSO makes the same data type creatable as a ScriptableObject asset from the
 * editor menu.
 */
using System;
using UnityEngine;

namespace FakeableData
{
    public class FakeableTestData : FakeableData<TestData>
    {
        public FakeableTestData(TestData realData) : base(realData)
        {
        }

        public override TestData DefaultFakeData()
        {
            return new TestData(5, "default", true);
        }

        protected override FakeableDataManager.FakeableFeature FakeableFeature()
        {
            return FakeableDataManager.FakeableFeature.Test;
        }
    }

    [CreateAssetMenu(fileName = "FakeableTestDataSO", menuName = "Scriptable Objects/Fakeable Data/FakeableTestDataSO", order = 1)]
    public class FakeableTestDataSO : FakeableDataSO<TestData>
    {
    }

    /// <summary>
    /// Serializable lets Unity store these three public fields in serialized assets and show them
    /// in the inspector.
    /// </summary>
    [Serializable]
    public class TestData
    {
        public int Number;
        public string Chain;
        public bool Boolean;

        public TestData(int number, string chain, bool boolean)
        {
             Number = number;
             Chain = chain;
             Boolean = boolean;
        }
    }
}
