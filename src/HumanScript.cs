using UnityEngine;

// People take the blast and report a run into them as any other object does.
public class HumanScript : ObjectScript
{
}
