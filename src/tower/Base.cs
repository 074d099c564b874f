using UnityEngine;
namespace tower
{
    /**
     * 基座
     */
    class Base : Tower
    {
        // Start is called before the first frame update
        protected override void Start()
        {
            base.Start();
        }

        // Update is called once per frame
        protected override void Update()
        {
            base.Update();
        }
    }
}
