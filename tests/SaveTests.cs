/*
 * Checks how Save keeps level records. Saving a level id that is already stored updates that
 * record instead of adding a second one. A rating is replaced only by a higher one, and an
 * unlocked flag that is saved again stays set.
 */
using Xunit;

public class SaveTests
{
    [Fact]
    public void LevelsAreKeptInPrefsAndARatingOnlyGoesUp()
    {
        // The instance is not used; it only gives a clean engine with nothing saved.
        new Play();
        Save.SaveLevel(new Level { enum_id = Level.LEVEL_ID.LEVEL_03, enum_rating = Level.RATING.A, b_unlocked = true });
        Save.SaveLevel(new Level { enum_id = Level.LEVEL_ID.TUTORIAL_02, enum_rating = Level.RATING.C, b_unlocked = true });
        // B comes after A for the same id, and the later assert shows that A is kept.
        Save.SaveLevel(new Level { enum_id = Level.LEVEL_ID.LEVEL_03, enum_rating = Level.RATING.B, b_unlocked = true });

        // Three saves were made but only two ids were used, so two records remain.
        Assert.Equal(2, Save.GetSavedLevels().Count);
        Assert.Equal(Level.RATING.A, Save.GetSavedLevel(Level.LEVEL_ID.LEVEL_03).enum_rating);
        Assert.Equal(Level.RATING.C, Save.GetSavedLevel(Level.LEVEL_ID.TUTORIAL_02).enum_rating);

        // S replaces the stored A, so a better rating does get through.
        Save.SaveLevel(new Level { enum_id = Level.LEVEL_ID.LEVEL_03, enum_rating = Level.RATING.S, b_unlocked = true });
        Assert.Equal(Level.RATING.S, Save.GetSavedLevel(Level.LEVEL_ID.LEVEL_03).enum_rating);

        Save.SaveLevel(new Level { enum_id = Level.LEVEL_ID.LEVEL_04, enum_rating = Level.RATING.NONE, b_unlocked = false });
        // The level is saved locked and then unlocked, and the read-back is unlocked.
        Save.SaveLevel(new Level { enum_id = Level.LEVEL_ID.LEVEL_04, enum_rating = Level.RATING.NONE, b_unlocked = true });
        Assert.True(Save.GetSavedLevel(Level.LEVEL_ID.LEVEL_04).b_unlocked);
    }
}
