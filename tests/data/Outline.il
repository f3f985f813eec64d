.assembly extern mscorlib
{
  .ver 4:0:0:0
}
.assembly extern System.Xml as xml
{
}
.assembly Sample
{
}
.module Sample.exe
.mresource public Pictures
{
}
.file Helper.dll
.data Block = int32(7)
.field public static int32 Counter at Block
.field public static int32 Limit = int32(10)
.method public static int32 Add(int32 a, int32 b) cil managed
{
  ldarg.0
  ret
}
.namespace Outer.Inner
{
  .class public Shape extends [mscorlib]System.Object implements [mscorlib]System.IDisposable
  {
    .field private int32 size
    .event [mscorlib]System.EventHandler Changed
    {
    }
    .property instance int32 Size()
    {
    }
    .method public static !!T Pick<T>(!!T item) cil managed
    {
      ldarg.0
      ret
    }
    .class nested public Part extends [mscorlib]System.Object
    {
    }
  }
  .class public List<T> extends [mscorlib]System.Object
  {
  }
  .namespace Deep
  {
    .class public interface IThing
    {
    }
  }
}
.closure Adder(int32 x)
{
}
.classunion Choice
{
}
