/*
 * Calls methods and property accessors of one target object on a MarshalThread's worker thread
 * through reflection. Each Execute* looks the member up on targetType_ and wraps it in a
 * CallObject subclass. It then hands that object to MarshalThread.Call, which blocks until the
 * worker has run Execute. The nested call classes store either the result or the member's
 * exception and then signal ReturnEvent, which lets Call return the value or rethrow the
 * exception.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace daldenia
{
    /// <summary>
	/// 指定したスレッド上でメンバ関数とプロパティをコールするための実行関数
	/// </summary>
	internal class MarshalExecuter
	{
        /// <summary>インスタンスメソッドへのアクセス</summary>
        private const BindingFlags MethodBindingFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>プロパティゲットメソッドへのアクセス</summary>
        private const BindingFlags PropGetBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty;
        /// <summary>プロパティセットメソッドへのアクセス</summary>
        private const BindingFlags PropSetBindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetProperty;

		/// <summary>メンバ関数等を実行するためのスレッド（Winフォームアプリなどでは、メインスレッド以外で単純に呼び出すと落ちることがある</summary>
		private MarshalThread marshalThread_;
		/// <summary>インスタンス</summary>
		private object target_;
		/// <summary>インスタンスの型</summary>
		private Type targetType_;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="thread">スレッドオブジェクト</param>
		/// <param name="target">実行対象のオブジェクト</param>
		public MarshalExecuter( MarshalThread thread, Object target)
		{
			this.marshalThread_ = thread;
			this.target_ = target;
			// Uses the runtime type of target; a null target fails here on GetType.
			this.targetType_ = target.GetType();
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="thread">スレッドオブジェクト</param>
		/// <param name="targetType">実行対象のオブジェクトの型</param>
		/// <param name="target">実行対象のオブジェクト</param>
		public MarshalExecuter( MarshalThread thread, Type targetType, Object target)
		{
			this.marshalThread_ = thread;
			// Lets members be looked up on a given type such as a base class; a null target is
			// rejected later, when a call object is built.
			this.targetType_ = targetType;
			this.target_ = target;
		}

		/// <summary>
		/// メソッドを実行する
		/// </summary>
		/// <param name="name">メソッド名</param>
		/// <param name="args">引数</param>
		/// <returns>戻り値</returns>
		public object ExecuteMethod( string name, params object [] args)
		{
            // For example, args {5, null} gives {Int32, Object}; a null args array gives no types,
            // which matches a parameterless method.
            Type[] paramTypes = new Type[args != null ? args.Length : 0];
            for (int i = 0; i < paramTypes.Length; i++)
            {
                // A null element has no runtime type, so it is looked up as object.
                paramTypes[i] = args[i] != null ? args[i].GetType() : typeof(object);
            }

            MethodInfo method = targetType_.GetMethod(name, MethodBindingFlags, null, paramTypes, null);
            if (method == null)
            {
                // The name-only fallback covers cases such as a null argument for a string
                // parameter. If several overloads share the name, this lookup throws
                // AmbiguousMatchException; if none exists, MethodCall throws on the null method.
                method = targetType_.GetMethod(name, MethodBindingFlags);
            }

			MethodCall call = new MethodCall( method, target_, args);
			return marshalThread_.Call( call);
		}

		/// <summary>Getプロパティアクセサを呼びます(インデックスなし)</summary>
		/// <param name="name">プロパティ名</param>
		public object ExecutePropertyGet( string name)
		{
			return ExecutePropertyGet( name, null);
		}

		/// <summary>Getプロパティアクセサを呼びます</summary>
		/// <param name="name">プロパティ名</param>
		/// <param name="index">配列アクセスのインデックス</param>
		public object ExecutePropertyGet( string name, object [] index)
		{
			// The flags select instance properties only; MethodBindingFlags is used for methods
			// instead.
			PropertyInfo prop = targetType_.GetProperty( name, MarshalExecuter.PropGetBindingFlags);

			// A missing property arrives here as null, and the constructor throws before anything
			// reaches the worker thread.
			PropertyGetCall call = new PropertyGetCall( prop, target_, index);
			return marshalThread_.Call(call);
		}

		/// <summary>Setプロパティアクセサを呼びます(インデックスなし)</summary>
		/// <param name="name">プロパティ名</param>
		/// <param name="value">値</param>
		public void ExecutePropertySet( string name, object value)
		{
			ExecutePropertySet( name, null, value);
		}

		/// <summary>Setプロパティアクセサを呼びます</summary>
		/// <param name="name">プロパティ名</param>
		/// <param name="index">配列アクセスのインデックス</param>
		/// <param name="value">値</param>
		public void ExecutePropertySet( string name, object [] index, object value)
		{
			// Same flag set as the getter lookup with SetProperty; a null result goes into
			// PropertySetCall, which throws ArgumentException.
			PropertyInfo prop = targetType_.GetProperty( name, MarshalExecuter.PropSetBindingFlags);
			PropertySetCall call = new PropertySetCall( prop, target_, index, value);
			// The setter has no return value, so the result of Call is dropped; exceptions still
			// propagate.
			marshalThread_.Call( call);
		}

		/// <summary>
		/// メソッド呼び出しのための内部処理です。
		/// </summary>
		class MethodCall : CallObject
		{
			private MethodInfo method_;
			private object target_;
			private object[] args_;

			public MethodCall( MethodInfo method, object target) : this( method, target, null)
			{
			}
			public MethodCall( MethodInfo method, object target, object [] args)
			{
				if( method == null)
				{
					throw new ApplicationException( "MethodInfo is null");
				}
				if( target == null)
				{
					throw new ArgumentException( "MethodInfo  target is null");
				}
				method_ = method;
				target_ = target;
				args_ = args;
			}

			/// <summary>
			/// Runs on the worker thread. TargetInvocationException is unwrapped so that the caller
			/// sees the member's own exception. Every exception is caught, so ReturnEvent is always
			/// set and Call does not wait forever.
			/// </summary>
			public override void Execute()
			{
				try
				{
					ReturnValue = method_.Invoke( target_, args_);
				}
				catch( System.Reflection.TargetInvocationException e)
				{
					ReturnException = e.InnerException;
				}
				catch( Exception e)
				{
					ReturnException = e;
				}
				ReturnEvent.Set();
			}
		}

		/// <summary>
		/// プロパティのGetアクセサを呼び出すための内部処理です。
		/// </summary>
		class PropertyGetCall : CallObject
		{
			private PropertyInfo prop_;
			private object target_;
			private object[] index_;

			public PropertyGetCall( PropertyInfo prop, object target) : this( prop, target, null)
			{
			}

			public PropertyGetCall( PropertyInfo prop, object target, object [] index)
			{
				if( prop == null)
				{
					throw new ApplicationException( "PropertyGetCall  PropertyInfo is null");
				}
				if( target == null)
				{
					throw new ArgumentException( "PropertyGetCall  target is null");
				}
				prop_ = prop;
				target_ = target;
				index_ = index;
			}

			public override void Execute()
			{
				try
				{
					// A null index_ reads a property without an index.
					ReturnValue = prop_.GetValue(target_, index_);
				}
				catch( System.Reflection.TargetInvocationException e)
				{
					ReturnException = e.InnerException;
				}
				catch( Exception e)
				{
					ReturnException = e;
				}
				ReturnEvent.Set();
			}
		}


		/// <summary>
		/// プロパティのSetアクセサを呼び出すための内部処理です。
		/// </summary>
		private class PropertySetCall : CallObject
		{
			PropertyInfo prop_;
			object target_;
			object[] index_;
			object value_;

			public PropertySetCall( PropertyInfo prop, object target, object value) : this(prop, target, null, value)
			{
			}
			public PropertySetCall( PropertyInfo prop, object target, object [] index, object value)
			{
				if( prop == null)
				{
					throw new ArgumentException("PropertySetCall  PropertyInfo is null");
				}
				if (target == null)
				{
					throw new ArgumentException("PropertySetCall  target is null");
				}

				prop_ = prop;
				target_ = target;
				index_ = index;
				value_ = value;
			}

			public override void Execute()
			{
				try
				{
					// SetValue takes value before index, the reverse of the constructor's argument
					// order.
					prop_.SetValue( target_, value_, index_);
				}
				catch( System.Reflection.TargetInvocationException e)
				{
					ReturnException = e.InnerException;
				}
				catch( Exception e)
				{
					ReturnException = e;
				}

				ReturnEvent.Set();
			}
		}
    }
}
