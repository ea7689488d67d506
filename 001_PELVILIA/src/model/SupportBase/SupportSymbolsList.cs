using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELVILIA.model.geom;
using SupportLib.model.SupportBase;

namespace PELVILIA.model.SupportBase
{
    /// <summary>
    /// The support symbols of one print model, saved to and read from the support sections of a
    /// .3ws file.
    /// </summary>
    public class SupportSymbolsList : ISupportSymbols
    {
        protected List<SupportSymbol> _items = new List<SupportSymbol>();

        public event GenerateDoneEventHandler GenerateAutoDone;

        public event ProcessRateEventHandler GenerateAutoProcessRateUpdate;

        public SupportSymbolsList(PrintModel model)
        {
            BelongModel = model;
        }

        public PrintModel BelongModel { get; set; }

        public STATUS Status { get; protected set; }

        public COMMAND Command { get; set; }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public SupportSymbol this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public List<SupportSymbol> ToList
        {
            get { return new List<SupportSymbol>(_items); }
        }

        /// <summary>
        /// Low 16 bits of the type word of the saved section; a list that is not saved has none.
        /// </summary>
        public virtual ushort Tag
        {
            get { return PELVILIA.MeshInOut.Format3ws.Tag.SupNone; }
        }

        #region editing
        /// <summary>
        /// A symbol identical to a stored one is ignored.
        /// </summary>
        public virtual void Add(SupportSymbol item)
        {
            if (!_items.Any(data => data.IsIdentical(item)))
            {
                _items.Add(item);
            }
        }

        public void Add(List<SupportSymbol> symbols)
        {
            foreach (SupportSymbol symbol in symbols)
            {
                Add(symbol);
            }
        }

        /// <summary>
        /// Adds the symbol unless a stored one is too close to it, and tells whether it was added.
        /// </summary>
        public virtual bool AddWithCheckDistance(SupportSymbol symbol)
        {
            if (_items.Any(data => data.IsCloseTo(symbol)))
            {
                return false;
            }
            _items.Add(symbol);
            return true;
        }

        /// <summary>
        /// Removes the first stored symbol identical to item, which may be a copy of it.
        /// </summary>
        public virtual bool Remove(SupportSymbol item)
        {
            SupportSymbol stored = _items.FirstOrDefault(data => data.IsIdentical(item));
            return stored != null && _items.Remove(stored);
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(SupportSymbol item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(SupportSymbol[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// The first symbol at the point, or null.
        /// </summary>
        public virtual SupportSymbol GetNearby(RHVector3 pointIn)
        {
            return _items.FirstOrDefault(data => data.IsNearby(pointIn));
        }

        public IEnumerator<SupportSymbol> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Translate(double moveX, double moveY, double moveZ)
        {
            foreach (SupportSymbol symbol in _items)
            {
                symbol.Translate(moveX, moveY, moveZ);
            }
        }

        public void RotateZ(double zRot)
        {
            foreach (SupportSymbol symbol in _items)
            {
                symbol.RotateZ(BelongModel, zRot);
            }
        }
        #endregion

        #region automatic generation
        /// <summary>
        /// Symbols of this kind are only placed by hand, so the run ends at once as done.
        /// </summary>
        public virtual void GenerateAuto()
        {
            Status = STATUS.Done;
            OnGenerateAutoDone(this, new GenerateDoneEventArgs());
        }

        public void TaskAbort(object sender, EventArgs e)
        {
            Command = COMMAND.Abort;
        }

        protected void OnGenerateAutoDone(object sender, GenerateDoneEventArgs e)
        {
            if (GenerateAutoDone != null)
            {
                GenerateAutoDone(sender, e);
            }
        }

        protected void OnGenerateAutoProcessRateUpdate(object sender, ProcessRateEventArgs e)
        {
            if (GenerateAutoProcessRateUpdate != null)
            {
                GenerateAutoProcessRateUpdate(sender, e);
            }
        }
        #endregion

        #region file
        /// <summary>
        /// Writes the support section body: the type word (entry size in the high 16 bits, Tag in
        /// the low 16 bits), the count, then each symbol relative to the model centre.
        /// </summary>
        public void Write(BinaryWriter w)
        {
            w.Write((Int32)((_items[0].SavedEntrySize << 16) | Tag));
            w.Write(_items.Count);
            RHVector3 center = Center();
            foreach (SupportSymbol symbol in _items)
            {
                symbol.Write(w, center);
            }
        }

        /// <summary>
        /// Reads the symbols of a support section. The reader stands at the count (the type word,
        /// if any, is already read). Returns the number of bytes read.
        /// </summary>
        public int Read(BinaryReader r, SupportSymbol.SymbolType type, uint dataLength)
        {
            long start = r.BaseStream.Position;
            int count = r.ReadInt32();
            RHVector3 center = Center();
            for (int i = 0; i < count; i++)
            {
                SupportSymbol symbol = SupportSymbolFactory.NewSymbol(type);
                symbol.Read(r, center);
                Add(symbol);
            }
            return (int)(r.BaseStream.Position - start);
        }

        /// <summary>
        /// Positions are saved relative to the centre of the model's placed mesh, so that supports
        /// read into a model of the same mesh, placed or baked, land where they were.
        /// </summary>
        private RHVector3 Center()
        {
            BelongModel.UpdateMatrix();
            return BelongModel.BoundingBoxWOSupport.Center;
        }
        #endregion
    }
}
