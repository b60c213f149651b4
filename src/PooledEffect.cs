/*
 * Builds an endless horizontal scrolling strip from copies of this object. After the first frame,
 * it clones itself visibleInstances minus one times, one spacing apart behind the direction of
 * motion. Each frame it moves every copy by speed. When a copy passes a limit relative to the
 * camera's x, it is moved one spacing behind the trailing copy, so a few instances seem to repeat
 * forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PooledEffect : MonoBehaviour
{
    [SerializeField]
    private float spacing;
    [SerializeField]
    private int visibleInstances;
    [SerializeField]
    private float speed;

    private List<Transform> instances;
    private float limitPosition;
    private Transform cameraTransform;

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        cameraTransform = Camera.main.transform;
        // The limit is spacing ahead of the camera in the direction of motion, with zero speed
        // counted as negative. For example, spacing 10 and speed 3 recycle a copy once it passes
        // camera x plus 10.
        limitPosition = spacing * NegativeZeroSign(speed);
        CreateClones();
    }

    private void Update()
    {
        if (cameraTransform)
            UpdateClonesPositions();
    }

    private void OnValidate()
    {
        if (visibleInstances < 2)
            visibleInstances = 2;

        if (spacing < 0)
            spacing = 0;
    }

    private void CreateClones()
    {
        GameObject newInstance;
        Vector3 newInstancePosition = transform.position;

        instances = new List<Transform> { gameObject.transform };

        for (int i = 0; i < visibleInstances - 1; i++)
        {
            newInstance = Instantiate(gameObject);
            // Each clone is placed one spacing further behind the previous one. With speed
            // positive, spacing 10 and a start at x 0, clones go to -10, -20 and so on.
            newInstancePosition.x += -spacing * NegativeZeroSign(speed);
            newInstance.transform.position = newInstancePosition;
            newInstance.transform.SetParent(transform.parent);
            // The clone's copy of this component is removed, so only the original moves and
            // recycles the strip.
            Destroy(newInstance.GetComponent<PooledEffect>());
            instances.Add(newInstance.transform);
        }
    }

    private void UpdateClonesPositions()
    {
        // rightest holds the copy to recycle and leftest holds the trailing copy. With positive
        // speed the trailing copy is the lowest x; otherwise it is the highest x.
        Transform rightest = null, leftest = instances[0];

        for (int i = 0; i < instances.Count; i++)
        {
            instances[i].Translate(speed * Time.deltaTime, 0, 0);

            if (speed > 0)
            {
                // With positive speed, the first copy past the limit is taken. The negative branch
                // takes the last one below it. Either way, at most one copy is recycled per frame.
                if (instances[i].position.x > RelativeLimitPosition() && rightest == null)
                    rightest = instances[i];

                if (instances[i].position.x < leftest.position.x)
                    leftest = instances[i];
            }

            else
            {
                if (instances[i].position.x < RelativeLimitPosition())
                    rightest = instances[i];

                if (instances[i].position.x > leftest.position.x)
                    leftest = instances[i];
            }
        }
        if (rightest != null)
        {
            // The recycled copy is placed at the trailing copy's position, then moved one spacing
            // further back.
            rightest.position = leftest.position;
            rightest.Translate(-spacing * NegativeZeroSign(speed), 0, 0);
        }
    }

    private float RelativeLimitPosition()
    {
        return limitPosition + cameraTransform.position.x;
    }

    /// <summary>
    /// Mathf.Sign returns 1 for 0, so zero is mapped to -1 here. A still strip then lays its clones
    /// out toward positive x.
    /// </summary>
    private float NegativeZeroSign(float number) // Just for the zero
    {
        return number == 0 ? -1 : Mathf.Sign(number);
    }
}
