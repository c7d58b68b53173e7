// The player's "Battle" builder.
public static partial class Scenes
{
	static void Battle() { }
}
