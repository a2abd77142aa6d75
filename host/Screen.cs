// The host's `show`: what the screen holds, as text.
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Screen
    {
        public static string Show()
        {
            var s = new StringBuilder("scene " + Engine.sceneName + "\n");
            foreach (var dialog in Object.FindObjectsOfType<MonoBehaviour>().Where(IsDialog))
                s.Append("dialog ").Append(dialog.GetType().Name.Replace("Prefab", "")).Append('\n');
            foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text.Length > 0))
                s.Append("text ").Append(text.name).Append(": ").Append(text.text).Append('\n');
            foreach (Button button in Object.FindObjectsOfType<Button>())
                s.Append("button ").Append(button.name).Append(button.interactable ? "" : " (disabled)").Append('\n');
            foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.sprite != null))
                s.Append("sprite ").Append(image.name).Append(": ").Append(image.sprite.name).Append('\n');
            foreach (SpriteRenderer renderer in Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.enabled && r.sprite != null && r.GetComponent<BaseMachine>() == null))
                s.Append("sprite ").Append(renderer.name).Append(": ").Append(renderer.sprite.name).Append('\n');
            foreach (BaseMachine machine in Object.FindObjectsOfType<BaseMachine>())
            {
                Vector3 p = machine.transform.position;
                s.Append($"machine {machine.machineType} #{machine.id} at ({p.x:0.##}, {p.y:0.##}) z {machine.transform.eulerAngles.z:0.#} {machine.GetComponent<Rigidbody2D>().bodyType}")
                    .Append(machine.flipped ? " flipped" : "").Append(machine.inHint ? " hint" : "").Append('\n');
            }
            foreach (MachineButton frame in Object.FindObjectsOfType<MachineButton>())
                s.Append("selection frame ").Append(frame.GetComponent<SpriteRenderer>().color).Append('\n');
            var shafts = Object.FindObjectsOfType<ShaftController>();
            foreach (ShaftController a in shafts)
                foreach (ShaftController b in shafts)
                    if (a.id < b.id && a.IsConnect(b))
                        s.Append("link #").Append(a.id).Append(" - #").Append(b.id).Append('\n');
            return s.ToString().TrimEnd();
        }

        public static bool IsDialog(MonoBehaviour b) =>
            b.GetType().GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDialogView<>));
    }
}
