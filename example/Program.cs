// Starts the game with its plug-in, then prints each body's skins as the game lists them.
// Arguments name the bodies that the game has; by default it has all five.
using System;
using System.Linq;

string[] bodyNames = args.Length > 0 ? args : Example.Game.Bodies.Keys.ToArray();
Example.Game.Start(bodyNames);

foreach (string bodyName in bodyNames)
{
    Console.WriteLine(bodyName);
    RoR2.BodyIndex bodyIndex = RoR2.BodyCatalog.FindBodyIndex(RoR2.BodyCatalog.FindBodyPrefab(bodyName));
    foreach (RoR2.SkinDef skin in RoR2.BodyCatalog.skins[(int)bodyIndex])
    {
        string names = string.Join(", ", Example.Game.Languages.Select(language => $"{language.name} \"{language.GetLocalizedStringByToken(skin.nameToken)}\""));
        Console.WriteLine($"  {skin.name}: {names}; icon {skin.icon?.name ?? "none"}; base {skin.baseSkins?[0].name ?? "none"}");
        foreach (RoR2.CharacterModel.RendererInfo info in skin.rendererInfos)
            Console.WriteLine($"    {info.renderer.name}: {info.defaultMaterial.name} ({info.defaultMaterial.shader?.name})");
    }
}
