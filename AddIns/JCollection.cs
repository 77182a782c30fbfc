/*
 * Keeps a list of elements that all point back to one container object. The constructor stores the
 * container for subclasses; the two-argument AddRange replaces it and passes it to each new
 * element through InitContainer before adding them. Elements added through the inherited List
 * methods get no InitContainer call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// 对象集合
    /// </summary>
    /// <typeparam name="TContainer">容器类型</typeparam>
    /// <typeparam name="TElement">元素类型</typeparam>
    public abstract class JCollection<TContainer, TElement> : List<TElement>
        where TElement : JElement<TContainer>
        where TContainer : IDisposable
    {
        private TContainer container = default(TContainer);
        public JCollection(TContainer container)
        {
            this.container = container;
        }
        protected TContainer Container
        {
            get { return container; }
        }
        /// <summary>
        /// 在集合中添加对象并初始化对象的容器对象
        /// </summary>
        /// <param name="collection">添加的对象</param>
        /// <param name="container">容器对象</param>
        public void AddRange(IEnumerable<TElement> collection, TContainer container)
        {
            this.container = container;
            // The sequence is read twice, here and again by base.AddRange, so it must yield the
            // same element objects both times or the added elements will not be the initialised
            // ones.
            foreach (TElement t in collection)
            {
                t.InitContainer(container);
            }
            base.AddRange(collection);
        }
    }
}
