/*
 * Tests the symbol codes and the objects that display them. A code packs a list of variant indices
 * into an integer: decimal digit i, counted from the units, holds variant i plus one. The random,
 * similar and display tests use the third model animal of the loaded Gameplay scene. The category
 * test builds its own GameObjects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SymbolTests
{
    [Fact]
    public void ACodeHoldsVariantIPlusOneInDigitIAndCodesBelowOneAreRefused()
    {
        // Example: {0, 2} gives units digit 0+1=1 and tens digit 2+1=3, so the code is 31. An
        // empty list gives -1, and code 0 decodes to nothing.
        Assert.Equal(31, SymbolCode.GetCodeFromIntList(new List<int> { 0, 2 }));
        Assert.Equal(new List<int> { 0, 2 }, SymbolCode.GetIntListFromCode(31));
        // The round trip keeps zero variants because each one is stored as digit 1.
        Assert.Equal(new List<int> { 1, 0, 2, 1, 1, 0 }, SymbolCode.GetIntListFromCode(SymbolCode.GetCodeFromIntList(new List<int> { 1, 0, 2, 1, 1, 0 })));
        Assert.Equal(-1, SymbolCode.GetCodeFromIntList(new List<int>()));
        Assert.Empty(SymbolCode.GetIntListFromCode(0));
    }

    /// <summary>
    /// The tests that use this animal rely on it having six attributes with variants 0 to 2, as the
    /// assertions check.
    /// </summary>
    static SymbolAnimal Animal()
    {
        GameHost host = Play.Start();
        host.Do("load Gameplay", 1);
        return SymbolManager.Instance.ModelSymbolAnimals[2];
    }

    /// <summary>
    /// Compares the two digit lists position by position. Zip stops at the shorter list.
    /// </summary>
    static int Differences(int a, int b)
    {
        return SymbolCode.GetIntListFromCode(a).Zip(SymbolCode.GetIntListFromCode(b), (x, y) => x == y ? 0 : 1).Sum();
    }

    [Fact]
    public void RandomAndSimilarCodesHoldOneValidVariantPerAttribute()
    {
        SymbolAnimal animal = Animal();
        for (int i = 0; i < 50; i++)
        {
            int code = animal.GetRandomCode();
            List<int> variants = SymbolCode.GetIntListFromCode(code);
            Assert.Equal(6, variants.Count);
            Assert.All(variants, v => Assert.InRange(v, 0, 2));

            // With at most 2 differences the result may change up to two attributes. A limit of 0
            // returns the same code.
            int similar = animal.GetSimilarCode(code, 2);
            Assert.Equal(6, SymbolCode.GetIntListFromCode(similar).Count);
            Assert.InRange(Differences(code, similar), 0, 2);
            Assert.Equal(code, animal.GetSimilarCode(code, 0));
            // Nine differences exceed the six attributes, so a warning is logged, but the variants
            // must still be valid.
            Assert.All(SymbolCode.GetIntListFromCode(animal.GetSimilarCode(code, 9)), v => Assert.InRange(v, 0, 2));
        }
        Assert.Contains("[warning] Can't have that many differences on this symbol.", Engine.Output);
    }

    [Fact]
    public void AnAnimalShowsExactlyTheCodedVariantsAndRefusesACodeOfTheWrongLength()
    {
        SymbolAnimal animal = Animal();
        animal.DisplayComponentsForCode(SymbolCode.GetCodeFromIntList(new List<int> { 2, 1, 0, 0, 1, 2 }));
        // Reads which variant is shown through the index of the active variant in each attribute.
        int[] shown = animal.Attributes.Select(a => a.Variants.FindIndex(v => v.activeSelf)).ToArray();
        Assert.Equal(new[] { 2, 1, 0, 0, 1, 2 }, shown);
        Assert.All(animal.Attributes, a => Assert.Single(a.Variants, v => v.activeSelf));

        // 1111 decodes to four variants, not six, so it is rejected with an error and the previous
        // display is kept.
        animal.DisplayComponentsForCode(1111);
        Assert.Equal(new[] { 2, 1, 0, 0, 1, 2 }, animal.Attributes.Select(a => a.Variants.FindIndex(v => v.activeSelf)));
        Assert.Contains(Engine.Output, line => line.StartsWith("[error] [SymbolDisplayer] Code does not translate"));
    }

    [Fact]
    public void ACategoryShowsOnlyTheComponentsRelatedToACode()
    {
        Play.Start();
        SymbolComponentCategory category = new GameObject("Category").AddComponent<SymbolComponentCategory>();
        for (int i = 0; i < 3; i++)
        {
            SymbolComponent component = new GameObject("Component " + i).AddComponent<SymbolComponent>();
            // Component i relates to codes i and 10+i.
            component.RelatedCodes.AddRange(new[] { i, 10 + i });
            category.m_Componnents.Add(component);
        }
        category.gameObject.SetActive(false);
        // Variant 11 matches only component 1, and the inactive category is switched back on.
        category.DisplayComponentsForVariant(11);
        Assert.True(category.gameObject.activeSelf);
        Assert.Equal(new[] { false, true, false }, category.m_Componnents.Select(c => c.gameObject.activeSelf));
        // Variant 2 switches component 1 off and component 2 on.
        category.DisplayComponentsForVariant(2);
        Assert.Equal(new[] { false, false, true }, category.m_Componnents.Select(c => c.gameObject.activeSelf));
    }
}
