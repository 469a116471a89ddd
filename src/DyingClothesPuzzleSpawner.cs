/*
 * Sets up the clothes-dyeing puzzle: it picks a target colour for each of three garments, chooses
 * which dyes and tools stay in the world, and gives the ghost a misleading answer tied to a
 * behaviour the monster lacks. SetupPuzzle runs colour choice, then ShowHideDyes, then the fake
 * clue, whose return value becomes the ghost's answer. The fake behaviour is also handed to the
 * behaviour puzzle and queued on FakeClueAppender, so all three places use the same fake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DyingClothesPuzzleSpawner : MonoBehaviour
{

    public Ghost Ghost;
    public string GhostString1, GhostString2, GhostString3, ScratchesString, ScreamsString, AlchoholString, ActingStrangeString;

    public ClothingItem Shirt, Trousers, Dress;
    public List<HideableItem> EasyDyeLocations, NormalDyeLocations;
    public HideableItem EmptyDye, ColourChart, DyingBowl;

    public void SetupPuzzle()
    {
        Colours colours = GetComponent<Colours>();

        ColourEnum shirtColour, trouserColour, dressColour;

        // Below 2 the targets are the three primaries, and the colour chart and mixing bowl are
        // hidden; otherwise the targets are the three secondaries and both tools stay.
        if (GameController.Difficulty < 2)
        {
            List<ColourEnum> colors = new List<ColourEnum> { ColourEnum.RED, ColourEnum.BLUE, ColourEnum.YELLOW };
            // Ordering by a fresh Guid shuffles the three colours, so each garment gets a
            // different one.
            var rndColors = colors.OrderBy(a => System.Guid.NewGuid()).ToList();
            shirtColour = rndColors[0];
            trouserColour = rndColors[1];
            dressColour = rndColors[2];

            ColourChart.Hide();
            DyingBowl.Hide();
        }
        else
        {
            List<ColourEnum> colors = new List<ColourEnum> { ColourEnum.VIOLET, ColourEnum.ORANGE, ColourEnum.GREEN };
            var rndColors = colors.OrderBy(a => System.Guid.NewGuid()).ToList();
            shirtColour = rndColors[0];
            trouserColour = rndColors[1];
            dressColour = rndColors[2];



        }

        ShowHideDyes();


        // SetupGhost is a buffered RPC, and the answer is a key that Ghost resolves in the Game
        // localization table.
        Ghost.SetupGhost(GenerateRandomFakeClue(), shirtColour, trouserColour, dressColour);

        Shirt.SetTarget(shirtColour);
        Trousers.SetTarget(trouserColour);
        Dress.SetTarget(dressColour);
    }

    private void ShowHideDyes()
    {
        if (GameController.Difficulty == Difficulty.EASY)
        {
            NormalDyeLocations.ForEach(dye =>
            {
                dye.Hide();
            });
        }
        else
        {
            // On non-easy difficulty, one random location is recoloured to each primary and
            // removed from the list, so the later ForEach hides only the unchosen ones and the
            // three picks stay visible. Removing also keeps blue or yellow from landing on a
            // location already used, and it shrinks the component's own list by three.
            int redDyeIndex = RandomNumberGenerator.randomInt(0, NormalDyeLocations.Count);

            NormalDyeLocations[redDyeIndex].GetComponent<DyeContainerAction>().ChangeColour(ColourEnum.RED);
            NormalDyeLocations.RemoveAt(redDyeIndex);

            int blueDyeIndex = RandomNumberGenerator.randomInt(0, NormalDyeLocations.Count);

            NormalDyeLocations[blueDyeIndex].GetComponent<DyeContainerAction>().ChangeColour(ColourEnum.BLUE);
            NormalDyeLocations.RemoveAt(blueDyeIndex);

            int yellowDyeIndex = RandomNumberGenerator.randomInt(0, NormalDyeLocations.Count);

            NormalDyeLocations[yellowDyeIndex].GetComponent<DyeContainerAction>().ChangeColour(ColourEnum.YELLOW);
            NormalDyeLocations.RemoveAt(yellowDyeIndex);

            NormalDyeLocations.ForEach(dye =>
            {
                dye.Hide();
            });

            EasyDyeLocations.ForEach(dye =>
            {
                dye.Hide();
            });
        }

        // EmptyDye is hidden on the same difficulties that hide the chart and bowl.
        if (GameController.Difficulty < 2)
        {
            EmptyDye.Hide();
        }
    }

    private string GenerateRandomFakeClue()
    {
        // Candidates are every BehaviourEnum value except NONE and the current monster's real
        // behaviour, so the fake never matches the truth.
        BehaviourEnum[] behaviours = (BehaviourEnum[])System.Enum.GetValues(typeof(BehaviourEnum));

        List<BehaviourEnum> behavioursToChooseFrom = new List<BehaviourEnum>();

        for (int i = 0; i < behaviours.Length; i++)
        {
            if (behaviours[i] != BehaviourEnum.NONE && behaviours[i] != MonsterSpawner.currentMonster.GetBehaviour())
            {
                behavioursToChooseFrom.Add(behaviours[i]);
            }
        }


        BehaviourEnum fakeBehaviour = behavioursToChooseFrom[RandomNumberGenerator.RandomGenerator.Next(0, behavioursToChooseFrom.Count)];
        Debug.Log("Fake Behaviour: " + fakeBehaviour.ToString());

        BehaviourPuzzle behaviourPuzzle = GetComponent<BehaviourPuzzle>();

        // The fake and the real behaviour are both passed to BehaviourPuzzle, so its clue is built
        // from that pair.
        behaviourPuzzle.GenerateBehaviourClue(new List<BehaviourEnum> { fakeBehaviour, MonsterSpawner.currentMonster.GetBehaviour() });

        FakeClueAppender fakeClueAppender = FindObjectOfType<FakeClueAppender>();

        // Each case queues a parameterless localization key on FakeClueAppender and returns the
        // matching ghost answer key; any other value that passes the filter throws.
        switch (fakeBehaviour)
        {
            case BehaviourEnum.ACTING_STRANGE:
                fakeClueAppender.AppendFakeClue("fake_dying_clue_strange", new Dictionary<string, string>());
                return ActingStrangeString;

            case BehaviourEnum.ALCHOHOL:
                fakeClueAppender.AppendFakeClue("fake_dying_clue_alcohol", new Dictionary<string, string>());
                return AlchoholString;

            case BehaviourEnum.SCRATCHS:
                fakeClueAppender.AppendFakeClue("fake_dying_clue_scratches", new Dictionary<string, string>());
                return ScratchesString;

            case BehaviourEnum.SCREAMS:
                fakeClueAppender.AppendFakeClue("fake_dying_clue_screams", new Dictionary<string, string>());
                return ScreamsString;

            default:
                throw new UnityException("Could not find an appropriate fake behaviour");
        }
    }
}
