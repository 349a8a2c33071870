/*
 * Audio resource that also carries a loop's tempo and duration, the values LoopPlayer uses for
 * pitch, beat wrapping and length in seconds. Both values round-trip through LoopData in Serialize
 * and Deserialize, and asset loading reads the asset as LoopData.
 */
using AssetSystem;
using Interfaces;

namespace LoopSystem
{
    public class LoopResource : AudioSystem.AudioResource, ISerializable
    {
        public float tempo { get; protected set; }
        public float duration { get; protected set; }

        protected override void DeserializeFromAsset(Asset asset)
        {
            DeserializeFromAsset<LoopData>(asset);
        }
        
        public override SerializedData Serialize()
        {
            var data = base.Serialize() as LoopData;
            data.tempo = tempo;
            data.duration = duration;

            return data;
        }

        public override void Deserialize(SerializedData rawData)
        {
            base.Deserialize(rawData);
            var data = rawData.Cast<LoopData>();
            tempo = data.tempo;
            duration = data.duration;
        }
    }

    public class LoopData : AudioSystem.AudioResourceData
    {
        public float tempo;
        public float duration;
    }
}
