using System;
using UnityEngine;

// Unity's part: loads the scene; each line of input names the keys held for a second of play.
var scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null) {
    Input.held.Clear();
    foreach (var name in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
        if (Enum.TryParse(name, out KeyCode key) && Enum.IsDefined(key))
            Input.held.Add(key);
        else
            Console.WriteLine($"Unknown key {name}");
    }
    Host.Run(1);
    Console.Write(scene.ui.playerText.text);
    if (scene.flash.message.enabled)
        Console.WriteLine(scene.flash.message.text);
    Console.WriteLine($"Music: {scene.music.source.clip?.name}");
    foreach (var player in scene.manager.players) {
        var controls = player.GetComponent<PlayerControls>();
        Console.WriteLine($"{controls.left}-{controls.right} velocity {player.GetComponent<Rigidbody2D>().velocity}");
    }
}
