// Replacement for iTween, the tweening library: Hash, FadeTo and MoveTo. Each tween is a component
// on its target that eases the value linearly over the frames of its time, so it ends with the
// target. Only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    float duration, elapsed;
    Vector3 from, to;
    bool moving;
    Material[] materials = new Material[0];
    float[] startAlphas;
    float alpha;
    string onComplete;
    object onCompleteParams;

    /// <summary>
    /// Pairs of name and value.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Takes the alpha of the materials of the target and its children to "alpha" over "time"
    /// seconds, then sends "oncomplete" with "oncompleteparams" to the target.
    /// </summary>
    public static void FadeTo(GameObject target, Hashtable args)
    {
        iTween tween = Begin(target, Convert.ToSingle(args["time"]));
        tween.materials = MaterialsOf(target.transform).ToArray();
        tween.startAlphas = tween.materials.Select(m => m.color.a).ToArray();
        tween.alpha = Convert.ToSingle(args["alpha"]);
        tween.onComplete = (string)args["oncomplete"];
        tween.onCompleteParams = args["oncompleteparams"];
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = Begin(target, time);
        tween.moving = true;
        tween.from = target.transform.position;
        tween.to = position;
    }

    static iTween Begin(GameObject target, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.duration = time;
        return tween;
    }

    static IEnumerable<Material> MaterialsOf(Transform transform)
    {
        Renderer renderer = transform.GetComponent<Renderer>();
        IEnumerable<Material> own = renderer == null ? new Material[0] : renderer.materials;
        return own.Concat(transform.children.SelectMany(MaterialsOf));
    }

    void Update()
    {
        if (elapsed >= duration)
        {
            return;
        }
        elapsed = Math.Min(elapsed + Time.deltaTime, duration);
        float done = elapsed / duration;
        if (moving)
        {
            transform.position = from + (to - from) * done;
        }
        for (int i = 0; i < materials.Length; i++)
        {
            Color color = materials[i].color;
            color.a = startAlphas[i] + (alpha - startAlphas[i]) * done;
            materials[i].color = color;
        }
        if (elapsed == duration && onComplete != null)
        {
            gameObject.SendMessage(onComplete, onCompleteParams);
        }
    }
}
