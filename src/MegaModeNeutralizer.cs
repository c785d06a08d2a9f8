/*
 * Neutralizes enemies this trigger touches: from the Enemy-tagged collider it climbs parent
 * transforms until one carries an Enemy component, and stops without effect at the root.
 */
using UnityEngine;

public class MegaModeNeutralizer : MonoBehaviour {
    private void OnTriggerEnter(Collider collider) {
        if (collider.CompareTag("Enemy")) {
            NeutralizeEnemy(collider.transform);
        }
    }

    private void NeutralizeEnemy(Transform target) {
        if (target.GetComponent<Enemy>()) {
            target.GetComponent<Enemy>().Neutral();
        } else if (target.parent != null) {
            NeutralizeEnemy(target.parent.transform);
        }
    }
}
