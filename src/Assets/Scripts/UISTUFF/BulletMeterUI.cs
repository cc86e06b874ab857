using UnityEngine;
using UnityEngine.UI;

public class BulletMeterUI : MonoBehaviour
{
    public Image BulletMeterUIimage;
    public ChargeBlast chargeblast;
    // Start is called before the first frame update
    void Start()
    {
        BulletMeterUIimage = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Fill is the meter fraction, so 40 of 100 gives 0.4. maxBulletMeter must not be zero.
        BulletMeterUIimage.fillAmount = (chargeblast.bulletMeter/chargeblast.maxBulletMeter);
    }
}
