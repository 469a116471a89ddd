/// <summary>
/// Names a painting of the pushing books puzzle. Each PaintingClue in the scene picks one, and the
/// values must be distinct, since FindClue returns the first clue that matches.
/// </summary>
public enum PaintingEnum
{
    PAINTING_1,
    PAINTING_2,
    PAINTING_3,
    PAINTING_4,
    PAINTING_5,
    PAINTING_6,
    PAINTING_7,
    PAINTING_8,
    PAINTING_9,
    PAINTING_10,
    PAINTING_11,
    PAINTING_12
}
