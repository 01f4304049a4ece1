/// <summary>
/// List of enumerators used on the app
/// </summary>
public class Enumerators {
    /// <summary>
    /// Gender list
    /// </summary>
    public enum Gender {
        Male,
        Female
    }

    /// <summary>
    /// List of modes
    /// </summary>
    public enum AppMode {
        GamesMode,
        PaintMode,
        PhotoMode
    }

    /// <summary>
    /// List of animals
    /// </summary>
    public enum AnimalType {
        Sapo,
        Canario,
        Coruja,
        Grilo,
        Javali,
        Onça,
        Cobra,
        Macaco
    }
}
