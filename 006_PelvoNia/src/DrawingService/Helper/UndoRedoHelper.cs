/*
 * Keeps a single-step undo/redo snapshot of strokes paired with their labels. AddUndo records a
 * new snapshot and drops any earlier one. Undo and Redo then move that snapshot between two lists,
 * each returning copies of the entries it moved, or null when that side is empty.
 */
using System.Collections.Generic;
using System.Linq;
using DalmeDor.Model.ProjectData;
using PelvoNia.DrawingService.Shape;

namespace PelvoNia.DrawingService.Helper
{
    /// <summary>
    /// Pairs one stroke with the label that has the same PrimaryKey; Data stays null when no label
    /// matches.
    /// </summary>
    public class UndoRedoModel
    {
        #region Backing Method

        private DrawData _stroke;
        private LabelModel _data;

        #endregion

        #region Public Method

        public DrawData Stroke
        {
            get { return _stroke; }
            set { _stroke = value; }
        }

        public LabelModel Data
        {
            get { return _data; }
            set { _data = value; }
        }

        #endregion
    }

    public class UndoRedoHelper
    {
        private List<UndoRedoModel> _redoDatas;

        private List<UndoRedoModel> _undoDatas;

        public UndoRedoHelper()
        {
            _redoDatas = new List<UndoRedoModel>();
            _undoDatas = new List<UndoRedoModel>();
        }

        /// <summary>
        /// Both lists are cleared first, so only the latest snapshot can be undone. Each stroke
        /// gets the first label with its key.
        /// </summary>
        public void AddUndo(List<DrawData> datas, List<LabelModel> labels)
        {
            _undoDatas.Clear();
            _redoDatas.Clear();
            datas.ForEach(element =>
            {
                var  temp = new UndoRedoModel
                {
                    Stroke = element,
                    Data = labels.FirstOrDefault(item => item.PrimaryKey == element.PrimaryKey)
                };
                _undoDatas.Add(temp);
            });
        }

        /// <summary>
        /// Mirror of Undo. Example: after AddUndo with three strokes, Undo returns three entries, a
        /// second Undo returns null, and Redo returns the three again and makes them undoable once
        /// more.
        /// </summary>
        public List<UndoRedoModel> Redo()
        {
            if (_redoDatas != null && _redoDatas.Count > 0)
            {
                var tempList = new List<UndoRedoModel>();
                _redoDatas.ForEach(element =>
                {
                    var temp = new UndoRedoModel
                    {
                        Stroke = element.Stroke,
                        Data = element.Data
                    };
                    tempList.Add(temp);
                });
                _undoDatas = tempList;
                _redoDatas.Clear();
                return tempList;
            }

            return null;
        }

        /// <summary>
        /// The new wrapper list is built before the source list is cleared, so the returned list
        /// survives the Clear. The strokes and labels inside it are the same objects.
        /// </summary>
        public List<UndoRedoModel> Undo()
        {
            if (_undoDatas != null && _undoDatas.Count > 0)
            {
                var tempList = new List<UndoRedoModel>();
                _undoDatas.ForEach(element =>
                {
                    var temp = new UndoRedoModel
                    {
                        Stroke = element.Stroke,
                        Data = element.Data
                    };
                    tempList.Add(temp);
                });
                _redoDatas = tempList;
                _undoDatas.Clear();
                return tempList;
            }

            return null;
        }
    }
}
